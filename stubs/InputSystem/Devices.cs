// Stand-in for Unity's Input System package: the current keyboard and gamepad, updated when the host or a test gives input.
namespace UnityEngine.InputSystem
{
    public class InputDevice
    {
        internal int updatedFrame = -1;
        public bool wasUpdatedThisFrame => updatedFrame == Time.frameCount;
    }

    public class Keyboard : InputDevice
    {
        internal static readonly Keyboard device = new Keyboard();
        // the keyboard is always there; it was updated in a frame where a key changed
        public static Keyboard current { get { if (Input.anyEvent && !Engine.gamepadInput) device.updatedFrame = Time.frameCount; return device; } }
    }

    public class Gamepad : InputDevice
    {
        internal static Gamepad device;
        // null until the host or a test connects one (Engine.ConnectGamepad)
        public static Gamepad current { get { if (device != null && Input.anyEvent && Engine.gamepadInput) device.updatedFrame = Time.frameCount; return device; } }
    }
}

namespace UnityEngine
{
    public static partial class Engine
    {
        internal static bool gamepadInput;
        // Connects a gamepad; while `active`, the input given is read as coming from it, else from the keyboard.
        public static void ConnectGamepad(bool active)
        {
            if (InputSystem.Gamepad.device == null) InputSystem.Gamepad.device = new InputSystem.Gamepad();
            gamepadInput = active;
        }
    }
}
