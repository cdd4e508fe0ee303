// Stand-in for the Unity engine (UnityEngine.Component, Behaviour, MonoBehaviour): plain working replacements so the game runs on .NET.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _GameObject;
        internal Messages _Messages;
        internal bool _Awoken;
        internal bool _OnEnableSent;
        internal bool _Started;
        internal bool _StartQueued;
        internal Action _FixedUpdate;
        internal Action _Update;

        public GameObject gameObject => _GameObject;
        public Transform transform => _GameObject.transform;

        public override string name
        {
            get { return _GameObject.name; }
            set { _GameObject.name = value; }
        }

        internal virtual bool _IsEnabled => true;

        public T GetComponent<T>() => _GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => _GameObject.GetComponent(type);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _GameObject.GetComponentsInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool _Enabled = true;

        internal override bool _IsEnabled => _Enabled;

        public bool enabled
        {
            get { return _Enabled; }
            set
            {
                if (_Enabled == value) return;
                _Enabled = value;
                if (value) PlayerLoop.Wake(this);
                else PlayerLoop.Sleep(this, false);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            PlayerLoop._Coroutines.Add(co);
            co.Step();
            return co;
        }

        public void StopAllCoroutines()
        {
            List<Coroutine> all = PlayerLoop._Coroutines;
            for (int i = 0; i < all.Count; i++)
                if (ReferenceEquals(all[i]._Owner, this)) all[i]._Done = true;
        }
    }
}
