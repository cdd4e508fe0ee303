// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes are builders registered by name, as the build settings list them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string _Name;

        public string name => _Name;
    }

    public static class SceneManager
    {
        static readonly Dictionary<string, Action> _Scenes = new Dictionary<string, Action>();
        static readonly List<(AsyncOperation op, string scene)> _Loading = new List<(AsyncOperation, string)>();
        static string _Active = "";
        static string _Pending;

        public static void RegisterScene(string name, Action build)
        {
            _Scenes[name] = build;
        }

        public static Scene GetActiveScene() => new Scene { _Name = _Active };

        public static void LoadScene(string sceneName)
        {
            // When no frame is running, the scene is built right away; Unity never loads a scene
            // from LoadScene before the next frame, while here that delay applies only to calls
            // made inside a frame.
            if (PlayerLoop._InFrame) _Pending = sceneName;
            else Load(sceneName);
        }

        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            _Loading.Add((op, sceneName));
            return op;
        }

        // At the end of a frame: a pending LoadScene happens; the first async load finishes loading, and
        // is activated once allowed; later ones wait their turn.
        internal static void EndOfFrame()
        {
            if (_Pending != null)
            {
                string name = _Pending;
                _Pending = null;
                Load(name);
            }
            if (_Loading.Count == 0) return;
            (AsyncOperation op, string scene) = _Loading[0];
            if (op._Progress < 0.9f)
            {
                op._Progress = 0.9f;
            }
            else if (op.allowSceneActivation)
            {
                _Loading.RemoveAt(0);
                Load(scene);
                op._Progress = 1;
                op._IsDone = true;
            }
        }

        static void Load(string name)
        {
            if (!_Scenes.TryGetValue(name, out Action build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in PlayerLoop.Roots)
                if (!go._DontDestroyOnLoad) PlayerLoop.DestroyNow(go);
            PlayerLoop.Compact();
            _Active = name;
            int first = PlayerLoop._Objects.Count;
            PlayerLoop._Deferring++;
            try
            {
                build();
            }
            finally
            {
                PlayerLoop._Deferring--;
            }
            PlayerLoop.WakeFrom(first);
        }

        internal static void Reset()
        {
            _Loading.Clear();
            _Active = "";
            _Pending = null;
        }
    }
}
