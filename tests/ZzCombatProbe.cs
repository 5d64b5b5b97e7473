using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
using DamageNumbersPro;

public class ZzCombatProbe : EngineTest
{
    readonly ITestOutputHelper output;
    public ZzCombatProbe(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void Probe()
    {
        World.Fight();
        monster mob = World.Foe(new Vector3(0, 0, 6), damage: 7, dis: 1.5f, T_state: "플레이어", speed: 3, cool: 0.5f);
        for (int i = 0; i < 45; i++) { Engine.Step(5); output.WriteLine(Time.time + " " + mob.transform.position + " " + mob.transform.eulerAngles + " stop " + mob.stop + " sp " + mob.attack_speed + " hb " + mob.attackpre.activeSelf + " " + mob.anim.lastTrigger + " hero " + World.Hero.hp + " " + World.Hero.transform.position); }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }
}
