// Stand-in for the Unity engine (UnityEngine.Transform, RectTransform): plain working replacements so the game runs on .NET.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _Parent;
        internal List<Transform> _Children = new List<Transform>();
        Vector3 _LocalPosition;
        Quaternion _LocalRotation = Quaternion.identity;
        Vector3 _LocalScale = Vector3.one;

        public Vector3 localPosition
        {
            get { return _LocalPosition; }
            set { _LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return _LocalRotation; }
            set { _LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return _LocalScale; }
            set { _LocalScale = value; }
        }

        public Vector3 position
        {
            get { return _Parent == null ? _LocalPosition : _Parent.ToWorld(_LocalPosition); }
            set { _LocalPosition = _Parent == null ? value : _Parent.ToLocal(value); }
        }

        public Quaternion rotation
        {
            get { return _Parent == null ? _LocalRotation : _Parent.rotation * _LocalRotation; }
            set { _LocalRotation = _Parent == null ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        public Vector3 lossyScale => _Parent == null ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale);

        Vector3 ToWorld(Vector3 v)
        {
            v = _LocalRotation * Vector3.Scale(_LocalScale, v) + _LocalPosition;
            return _Parent == null ? v : _Parent.ToWorld(v);
        }

        Vector3 ToLocal(Vector3 v)
        {
            if (_Parent != null) v = _Parent.ToLocal(v);
            v = Quaternion.Inverse(_LocalRotation) * (v - _LocalPosition);
            return new Vector3(Div(v.x, _LocalScale.x), Div(v.y, _LocalScale.y), Div(v.z, _LocalScale.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public void Rotate(Vector3 axis, float angle)
        {
            _LocalRotation = _LocalRotation * Quaternion.AngleAxis(angle, axis);
        }

        public Transform parent
        {
            get { return _Parent; }
            set { SetParent(value); }
        }

        public void SetParent(Transform parent, bool worldPositionStays = true)
        {
            if (ReferenceEquals(parent, _Parent)) return;
            for (Transform t = parent; t != null; t = t._Parent)
                if (ReferenceEquals(t, this)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = _GameObject.activeInHierarchy;
            _Parent?._Children.Remove(this);
            _Parent = parent;
            parent?._Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                _LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = _GameObject.activeInHierarchy;
            if (isActive && !wasActive) PlayerLoop.Activate(_GameObject);
            else if (wasActive && !isActive) PlayerLoop.Deactivate(_GameObject);
        }

        public int childCount => _Children.Count;

        public Transform GetChild(int index) => _Children[index];

        /// <summary>
        /// Only direct children are searched, by exact name; Unity's Find also accepts a path such
        /// as "a/b" and walks down through grandchildren.
        /// </summary>
        public Transform Find(string name)
        {
            foreach (Transform child in _Children)
                if (child.name == name) return child;
            return null;
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is; Unity reorders root objects among the other
            // roots of their scene.
            if (_Parent == null) return;
            List<Transform> list = _Parent._Children;
            list.Remove(this);
            list.Insert(System.Math.Clamp(index, 0, list.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);

        // Anchors and pivot are centred, so the anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}
