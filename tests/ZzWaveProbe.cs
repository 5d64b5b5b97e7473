using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;
public class ZzWaveProbe : EngineTest
{
    readonly ITestOutputHelper o;
    public ZzWaveProbe(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Probe()
    {
        var sw = new System.IO.StringWriter(); System.Console.SetOut(sw);
        PlayerPrefs.SetInt("Stage0", 1);
        World.Build(); World.Waves(); World.Start();
        var G = World.Game;
        Engine.Step();
        Engine.Click(World.Store.Riskuis[0].GetComponent<Button>());
        Engine.Click(G.NextWavebtn);
        o.WriteLine($"cut={G.cut[0].activeSelf} tweens={Engine.ActiveTweenCount} ts={Time.timeScale}");
        Engine.Press(KeyCode.Escape);
        Engine.Step();
        o.WriteLine($"cut={G.cut[0].activeSelf} tweens={Engine.ActiveTweenCount} ts={Time.timeScale} cutstart={G.cutstart}");
        for (int i = 0; i < 10; i++) { Engine.Run(0.1f); o.WriteLine($"tweens={Engine.ActiveTweenCount} ts={Time.timeScale} wt={G.WaveText.text} rot={G.vcam.transform.rotation}"); }
        foreach (var e in Engine.Exceptions) o.WriteLine(e.ToString());
        o.WriteLine(sw.ToString());
    }
}
