// Stand-in for UnityEngine.Input (Unity engine): keys and touches, fed by the host (PressKey, ReleaseKey, SetTouch, ClearTouches).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> _held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _up = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        public static int touchCount => _touches.Length;

        public static Touch[] touches => (Touch[])_touches.Clone();

        public static Touch GetTouch(int index)
        {
            return _touches[index];
        }

        public static bool GetKey(KeyCode key)
        {
            return _held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return _down.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return _up.Contains(key);
        }

        /// <summary>
        /// Host side: holds a key down; GetKeyDown is true until the end of the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            if (_held.Add(key))
            {
                _down.Add(key);
            }
        }

        /// <summary>
        /// Host side: lets a held key go; GetKeyUp is true until the end of the next frame.
        /// </summary>
        public static void ReleaseKey(KeyCode key)
        {
            if (_held.Remove(key))
            {
                _up.Add(key);
            }
        }

        /// <summary>
        /// Host side: one touch at the position in the given phase (touchCount 1) until changed or cleared.
        /// </summary>
        public static void SetTouch(Vector2 position, TouchPhase phase)
        {
            _touches = new[] { new Touch { position = position, phase = phase } };
        }

        public static void ClearTouches()
        {
            _touches = new Touch[0];
        }

        internal static void EndFrame()
        {
            _down.Clear();
            _up.Clear();
        }

        internal static void Reset()
        {
            _held.Clear();
            EndFrame();
            ClearTouches();
        }
    }
}
