using UnityEngine;
using Xunit;

// Tests share the engine's static state: they run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    // No script threw (in a message, a coroutine or a tween's callback) since the test began.
    protected static void NoErrors()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n\n", Engine.Exceptions));
    }
}
