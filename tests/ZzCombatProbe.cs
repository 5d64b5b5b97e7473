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
        World.Units.Unitystate[0].mana = 30;
        MerryGold pre = World.UnitPre<MerryGold>("merry");
        pre.attackpre = World.Shot<Homing>("note");
        pre.skillpre = World.Shot<Homing>("bignote");
        var t = World.Place(pre, 0, new Vector3(3, 0, 0));
        monster mob = World.Foe(new Vector3(5, 0, 0), damage: 0);
        int n = 0;
        for (int i = 0; i < 400; i++) { Engine.Step(); while (n < DamageNumber.Spawned.Count) { output.WriteLine(Time.time + " " + DamageNumber.Spawned[n].number + " mana " + t.mana + "/" + t.Now_state.mana + " on " + t.skillOn); n++; } }
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
    }
}
