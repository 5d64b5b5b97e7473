using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class WorldSmokeTests : EngineTest
{
    readonly ITestOutputHelper output;
    public WorldSmokeTests(ITestOutputHelper output) { this.output = output; }

    [Fact]
    public void TheSceneRunsWithoutErrors()
    {
        World.Build();
        World.Start();
        Engine.Run(5f);
        foreach (var e in Engine.Exceptions) output.WriteLine(e.ToString());
        Assert.Empty(Engine.Exceptions);
    }
}
