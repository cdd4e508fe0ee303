// Stand-in for the Unity engine (UnityEngine.GameObject): a plain working replacement so the game runs on .NET.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal readonly RectTransform _Transform;
        internal bool _ActiveSelf = true;
        internal bool _DontDestroyOnLoad;

        public GameObject(string name)
        {
            this.name = name;
            _Transform = (RectTransform)CreateComponent(typeof(RectTransform));
            PlayerLoop._Objects.Add(this);
        }

        public Transform transform => _Transform;
        public GameObject gameObject => this;
        public bool activeSelf => _ActiveSelf;

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = _Transform; t != null; t = t._Parent)
                    if (!t._GameObject._ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (_ActiveSelf == value) return;
            if (value)
            {
                _ActiveSelf = true;
                if (activeInHierarchy) PlayerLoop.Activate(this);
            }
            else
            {
                bool was = activeInHierarchy;
                _ActiveSelf = false;
                if (was) PlayerLoop.Deactivate(this);
            }
        }

        internal Component CreateComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c._GameObject = this;
            _Components.Add(c);
            PlayerLoop.Register(c);
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform)) return _Transform;
            Component c = CreateComponent(componentType);
            if (activeInHierarchy) PlayerLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            for (int i = 0; i < _Components.Count; i++)
                if (_Components[i] is T found) return found;
            return default;
        }

        public Component GetComponent(Type type)
        {
            for (int i = 0; i < _Components.Count; i++)
                if (type.IsInstanceOfType(_Components[i])) return _Components[i];
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in _Components)
                if (c is T found) list.Add(found);
            foreach (Transform child in _Transform._Children) child._GameObject.CollectInChildren(list, includeInactive);
        }

        /// <summary>
        /// Only the exact name of an active object matches here; Unity's Find also takes a path of
        /// parent and child names joined by '/'.
        /// </summary>
        public static GameObject Find(string name)
        {
            List<GameObject> all = PlayerLoop._Objects;
            for (int i = 0; i < all.Count; i++)
                if (!all[i]._Destroyed && all[i].name == name && all[i].activeInHierarchy) return all[i];
            return null;
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (Component c in _Components.ToArray())
            {
                MethodInfo m = Messages.Find(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                PlayerLoop.Call(c, m, m.GetParameters().Length == 0 ? null : new[] { value });
            }
            if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
