using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Tests share the engine's static state: they run one at a time, each on a fresh engine.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class EngineTest : System.IDisposable
{
    protected EngineTest()
    {
        Engine.Reset();
    }

    // After every test: no script threw (a test that expects an error clears Engine.Exceptions itself).
    public void Dispose() => NoErrors();

    // No script threw (in a message, a coroutine or a tween's callback) since the test began.
    protected static void NoErrors()
    {
        Assert.True(Engine.Exceptions.Count == 0, string.Join("\n\n", Engine.Exceptions));
    }

    // Clicks the object's button as a user; it must be clickable.
    protected static void Click(Component c) => Assert.True(Engine.Click(c.GetComponent<Button>()));

    // Sets a private inspector link of a script.
    protected static void Wire(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);
}
