// Stand-in for the game engine's input (UnityEngine), which can't run here. The state is what
// StandIn held when the current frame began; Down and Up are the edges from the frame before.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Space = 32,
        Joystick1Button8 = 358,
        Joystick1Button9 = 359,
        Joystick1Button10 = 360,
        Joystick1Button11 = 361
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static HashSet<string> buttons = new HashSet<string>(), lastButtons = new HashSet<string>();
        static HashSet<KeyCode> keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
        static HashSet<int> mouseButtons = new HashSet<int>(), lastMouseButtons = new HashSet<int>();
        static Dictionary<string, float> axes = new Dictionary<string, float>();
        static List<Touch> touches = new List<Touch>();

        public static bool touchSupported
        {
            get { return StandIn.TouchSupported; }
        }

        public static Vector3 mousePosition { get; private set; }

        public static int touchCount
        {
            get { return touches.Count; }
        }

        /// <summary>
        /// Any button name is accepted, and unknown ones read false, unlike Unity, which throws for
        /// a button not defined in its input settings.
        /// </summary>
        public static bool GetButton(string buttonName)
        {
            return buttons.Contains(buttonName);
        }

        public static bool GetButtonDown(string buttonName)
        {
            return buttons.Contains(buttonName) && !lastButtons.Contains(buttonName);
        }

        public static bool GetButtonUp(string buttonName)
        {
            return !buttons.Contains(buttonName) && lastButtons.Contains(buttonName);
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !lastKeys.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return !keys.Contains(key) && lastKeys.Contains(key);
        }

        /// <summary>
        /// An axis that is not set reads 0, unlike Unity, which throws for an axis missing from its
        /// input settings.
        /// </summary>
        public static float GetAxisRaw(string axisName)
        {
            float value;
            return axes.TryGetValue(axisName, out value) ? value : 0;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return mouseButtons.Contains(button) && !lastMouseButtons.Contains(button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !mouseButtons.Contains(button) && lastMouseButtons.Contains(button);
        }

        public static Touch GetTouch(int index)
        {
            return touches[index];
        }

        internal static void NextFrame()
        {
            lastButtons = buttons;
            buttons = new HashSet<string>(StandIn.Buttons);
            lastKeys = keys;
            keys = new HashSet<KeyCode>(StandIn.Keys);
            lastMouseButtons = mouseButtons;
            mouseButtons = new HashSet<int>(StandIn.MouseButtons);
            axes = new Dictionary<string, float>(StandIn.Axes);
            touches = new List<Touch>(StandIn.Touches);
            mousePosition = StandIn.MousePosition;
        }
    }
}
