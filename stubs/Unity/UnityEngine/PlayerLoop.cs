// Stand-in for the Unity engine's player loop: runs frames, messages, coroutines and destruction as the Unity player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        public const float FrameTime = 0.02f;

        public static bool QuitRequested;

        internal static readonly List<GameObject> _Objects = new List<GameObject>();
        internal static readonly List<Component> _Updatables = new List<Component>();
        internal static readonly List<Component> _StartQueue = new List<Component>();
        internal static readonly List<Coroutine> _Coroutines = new List<Coroutine>();
        internal static readonly List<(Object obj, double time)> _DestroyQueue = new List<(Object, double)>();
        internal static bool _InFrame;
        internal static int _Frame;
        internal static int _Deferring;
        static bool _Compact;
        static bool _Paused;

        public static IEnumerable<GameObject> Roots
        {
            get
            {
                var roots = new List<GameObject>();
                foreach (GameObject go in _Objects)
                    if (!go._Destroyed && go._Transform._Parent == null) roots.Add(go);
                return roots;
            }
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames; i++) Frame();
        }

        // A paused player runs no frames until it resumes.
        public static void Frame()
        {
            if (_Paused) return;
            _InFrame = true;
            _Frame++;
            Time.BeginFrame();
            Input.BeginFrame();
            RunStarts();
            while (Time._FixedTime + Time.fixedDeltaTime <= Time._Time + 1e-9)
            {
                Time._FixedTime += Time.fixedDeltaTime;
                Time._InFixedStep = true;
                int n = _Updatables.Count;
                for (int i = 0; i < n; i++)
                {
                    Component c = _Updatables[i];
                    if (c._FixedUpdate != null && c._Started && c._OnEnableSent && !c._Destroyed) Invoke(c._FixedUpdate);
                }
                Time._InFixedStep = false;
                RunStarts();
            }
            int count = _Updatables.Count;
            for (int i = 0; i < count; i++)
            {
                Component c = _Updatables[i];
                if (c._Update != null && c._Started && c._OnEnableSent && !c._Destroyed) Invoke(c._Update);
            }
            count = _Coroutines.Count;
            for (int i = 0; i < count; i++)
            {
                Coroutine co = _Coroutines[i];
                if (!co._Done && co._Frame != _Frame && co.Ready()) co.Step();
            }
            _Coroutines.RemoveAll(co => co._Done);
            RunDestroyQueue();
            SceneManager.EndOfFrame();
            Compact();
            _InFrame = false;
        }

        public static void Reset()
        {
            foreach (GameObject go in _Objects.ToArray())
                if (!go._Destroyed && go._Transform._Parent == null) DestroyNow(go);
            _Objects.Clear();
            _Updatables.Clear();
            _StartQueue.Clear();
            _Coroutines.Clear();
            _DestroyQueue.Clear();
            _InFrame = false;
            _Frame = 0;
            _Deferring = 0;
            _Compact = false;
            _Paused = false;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
        }

        public static void Pause(bool paused)
        {
            _Paused = paused;
            Broadcast(m => m.OnApplicationPause, new object[] { paused });
        }

        internal static void Quit()
        {
            // Only the flag is set; unlike Unity's Application.Quit, no OnApplicationQuit,
            // OnDisable or OnDestroy reaches any component.
            QuitRequested = true;
        }

        // Sends an application message to every MonoBehaviour of the active objects.
        static void Broadcast(Func<Messages, MethodInfo> message, object[] args)
        {
            foreach (GameObject go in _Objects.ToArray())
            {
                if (go._Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go._Components.ToArray())
                    if (c is MonoBehaviour && message(c._Messages) != null) Call(c, message(c._Messages), args);
            }
        }

        static void Invoke(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static object Call(Component c, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(c, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
            return null;
        }

        internal static void Register(Component c)
        {
            Messages m = Messages.Of(c.GetType());
            c._Messages = m;
            if (m.FixedUpdate != null) c._FixedUpdate = (Action)Delegate.CreateDelegate(typeof(Action), c, m.FixedUpdate);
            if (m.Update != null) c._Update = (Action)Delegate.CreateDelegate(typeof(Action), c, m.Update);
            if (m.FixedUpdate != null || m.Update != null) _Updatables.Add(c);
        }

        // Awake on first activation, then OnEnable when enabled; Start is queued for the next update.
        internal static void Wake(Component c)
        {
            if (_Deferring > 0 || c._Destroyed || !c._GameObject.activeInHierarchy) return;
            if (!c._Awoken)
            {
                c._Awoken = true;
                if (c._Messages.Awake != null)
                {
                    Call(c, c._Messages.Awake, null);
                    if (c._Destroyed || !c._GameObject.activeInHierarchy) return;
                }
            }
            if (c._OnEnableSent || !c._IsEnabled) return;
            c._OnEnableSent = true;
            if (c._Messages.OnEnable != null) Call(c, c._Messages.OnEnable, null);
            if (!c._Started && !c._StartQueued && c._Messages.Queued)
            {
                c._StartQueued = true;
                _StartQueue.Add(c);
            }
        }

        internal static void Sleep(Component c, bool stopCoroutines)
        {
            if (stopCoroutines && c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (!c._OnEnableSent) return;
            c._OnEnableSent = false;
            if (c._Messages.OnDisable != null) Call(c, c._Messages.OnDisable, null);
        }

        internal static void Activate(GameObject go)
        {
            if (!go._ActiveSelf || go._Destroyed) return;
            foreach (Component c in go._Components.ToArray()) Wake(c);
            foreach (Transform child in go._Transform._Children.ToArray()) Activate(child._GameObject);
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Component c in go._Components.ToArray()) Sleep(c, true);
            foreach (Transform child in go._Transform._Children.ToArray())
                if (child._GameObject._ActiveSelf) Deactivate(child._GameObject);
        }

        // Wakes the objects a scene builder made, in creation order, as Unity awakes a loaded scene.
        internal static void WakeFrom(int first)
        {
            for (int i = first; i < _Objects.Count; i++)
            {
                GameObject go = _Objects[i];
                if (go._Destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go._Components.ToArray()) Wake(c);
            }
        }

        static void RunStarts()
        {
            for (int i = 0; i < _StartQueue.Count; i++)
            {
                Component c = _StartQueue[i];
                c._StartQueued = false;
                if (c._Destroyed || c._Started || !c._OnEnableSent) continue;
                c._Started = true;
                if (c._Messages.Start == null) continue;
                object result = Call(c, c._Messages.Start, null);
                if (result is IEnumerator routine && c is MonoBehaviour mb && !mb._Destroyed) mb.StartCoroutine(routine);
            }
            _StartQueue.Clear();
        }

        static void RunDestroyQueue()
        {
            List<Object> due = null;
            foreach ((Object obj, double time) in _DestroyQueue)
                if (time <= Time._Time + 1e-9) (due ??= new List<Object>()).Add(obj);
            if (due == null) return;
            _DestroyQueue.RemoveAll(d => d.time <= Time._Time + 1e-9);
            foreach (Object o in due) DestroyNow(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o._Destroyed) return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy) Deactivate(go);
                go._Transform._Parent?._Children.Remove(go._Transform);
                go._Transform._Parent = null;
                DestroyTree(go);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (o is Component c)
            {
                Sleep(c, true);
                c._GameObject._Components.Remove(c);
                DestroyComponent(c);
            }
            else
            {
                o._Destroyed = true;
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go._Components.ToArray()) DestroyComponent(c);
            go._Destroyed = true;
            _Compact = true;
            foreach (Transform child in go._Transform._Children.ToArray()) DestroyTree(child._GameObject);
        }

        /// <summary>
        /// No OnDestroy is sent, unlike Unity, which calls it on each destroyed component that had
        /// been awoken.
        /// </summary>
        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            c._Destroyed = true;
            _Compact = true;
        }

        internal static void Compact()
        {
            if (!_Compact) return;
            _Compact = false;
            _Objects.RemoveAll(go => go._Destroyed);
            _Updatables.RemoveAll(c => c._Destroyed);
        }
    }

    // The messages a component type answers, found by reflection (private ones too) and cached per type.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> _Cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string, Type), MethodInfo> _Named = new Dictionary<(Type, string, Type), MethodInfo>();

        /// <summary>
        /// Only these seven messages are looked up, so LateUpdate, OnGUI and the physics and
        /// collision callbacks that Unity sends are never called in this stub.
        /// </summary>
        public MethodInfo Awake, OnEnable, Start, FixedUpdate, Update, OnDisable, OnApplicationPause;
        public bool Queued;

        public static Messages Of(Type type)
        {
            if (_Cache.TryGetValue(type, out Messages m)) return m;
            m = new Messages
            {
                Awake = Get(type, "Awake"),
                OnEnable = Get(type, "OnEnable"),
                Start = Get(type, "Start"),
                FixedUpdate = Get(type, "FixedUpdate", true),
                Update = Get(type, "Update", true),
                OnDisable = Get(type, "OnDisable"),
                OnApplicationPause = Get(type, "OnApplicationPause", false, typeof(bool)),
            };
            m.Queued = m.Start != null || m.FixedUpdate != null || m.Update != null;
            return _Cache[type] = m;
        }

        static MethodInfo Get(Type type, string name, bool voidOnly = false, params Type[] args)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args, null);
                if (m != null) return voidOnly && m.ReturnType != typeof(void) ? null : m;
            }
            return null;
        }

        // SendMessage: a method of that name taking nothing or the one value given.
        public static MethodInfo Find(Type type, string name, object value)
        {
            var key = (type, name, value?.GetType());
            if (_Named.TryGetValue(key, out MethodInfo found)) return found;
            found = null;
            for (Type t = type; t != null && found == null && t != typeof(Object); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))))
                    {
                        found = m;
                        break;
                    }
                }
            }
            return _Named[key] = found;
        }
    }
}
