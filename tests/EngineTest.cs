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
}
