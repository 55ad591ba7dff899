// Stand-in for the Unity engine: keys, mouse and touches as the host sets them for the coming frame,
// a fixed frame time, and Application.Quit.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
        Mouse0 = 323
    }

    public enum TouchPhase
    {
        Began,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), heldLastFrame = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        /// <summary>Host only: a key's state for the coming frame.</summary>
        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !heldLastFrame.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && heldLastFrame.Contains(key);

        internal static void EndFrame()
        {
            heldLastFrame.Clear();
            heldLastFrame.UnionWith(held);
        }

        internal static void Clear()
        {
            held.Clear();
            heldLastFrame.Clear();
            touches = new Touch[0];
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at a sixtieth of a second unless set, unlike Unity, which measures it every frame.
        /// </summary>
        public static float deltaTime { get; set; } = 1f / 60;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public static class Application
    {
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and leaves the program running, unlike a Unity player, which also
        /// exits.
        /// </summary>
        public static void Quit()
        {
            quitting?.Invoke();
        }
    }
}
