// Stand-ins for UnityEngine.Input, KeyCode and Event: the host delivers a key or a right click, and it is down for one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Escape,
        Space,
        UpArrow,
        DownArrow,
        RightArrow,
        LeftArrow,
        JoystickButton0,
        Joystick1Button0
    }

    public static class Input
    {
        private static readonly Queue<KeyCode> s_Queued = new Queue<KeyCode>();
        internal static KeyCode s_Down;
        private static bool s_RightClick;

        /// <summary>
        /// Queues a key; each frame takes one ("key NAME" in the player; 0 stands for a right click).
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            lock (s_Queued)
            {
                s_Queued.Enqueue(key);
            }
        }

        public static void RightClick()
        {
            PressKey(KeyCode.None);
        }

        internal static void Clear()
        {
            lock (s_Queued)
            {
                s_Queued.Clear();
            }
            s_Down = KeyCode.None;
            s_RightClick = false;
        }

        internal static void BeginFrame()
        {
            s_Down = KeyCode.None;
            s_RightClick = false;
            lock (s_Queued)
            {
                if (s_Queued.Count > 0)
                {
                    s_Down = s_Queued.Dequeue();
                    s_RightClick = s_Down == KeyCode.None;
                }
            }
        }

        public static bool anyKeyDown
        {
            get { return s_Down != KeyCode.None || s_RightClick; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return key != KeyCode.None && s_Down == key;
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 1 && s_RightClick;
        }
    }

    /// <summary>
    /// The GUI event of the frame: a key event when a key went down.
    /// </summary>
    public class Event
    {
        public static Event current { get; internal set; }

        internal Event(KeyCode key)
        {
            keyCode = key;
        }

        public bool isKey
        {
            get { return keyCode != KeyCode.None; }
        }

        public KeyCode keyCode { get; private set; }
    }
}
