// Stand-in for the Unity engine (UnityEngine.Input, KeyCode): input fed by the player part of the program.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        static HashSet<KeyCode> _Pending = new HashSet<KeyCode>();
        static HashSet<KeyCode> _Up = new HashSet<KeyCode>();
        static Vector3 _MousePosition;

        public static Vector3 mousePosition => _MousePosition;

        public static bool GetKeyUp(KeyCode key) => _Up.Contains(key);

        // The key is reported released during the next frame.
        public static void SimulateKeyUp(KeyCode key) => _Pending.Add(key);

        internal static void BeginFrame()
        {
            if (_Up.Count == 0 && _Pending.Count == 0) return;
            (_Up, _Pending) = (_Pending, _Up);
            _Pending.Clear();
        }

        internal static void Reset()
        {
            _Pending.Clear();
            _Up.Clear();
            _MousePosition = Vector3.zero;
        }
    }
}
