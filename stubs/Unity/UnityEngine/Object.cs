// Stand-in for the Unity engine (UnityEngine.Object): a plain working replacement so the game runs on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _Destroyed;
        string _Name;

        public virtual string name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static implicit operator bool(Object o) => !IsNull(o);

        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }

        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, position, rotation);

        public static void Destroy(Object obj, float t = 0)
        {
            if (IsNull(obj)) return;
            PlayerLoop._DestroyQueue.Add((obj, Time._Time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go._DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            List<GameObject> all = PlayerLoop._Objects;
            for (int i = 0; i < all.Count; i++)
            {
                GameObject go = all[i];
                if (go._Destroyed || !go.activeInHierarchy) continue;
                T found = go.GetComponent<T>();
                if (found != null) return found;
            }
            return null;
        }

        // Instantiate: copies the hierarchy, remaps references into it, then wakes the copy as Unity does.
        static Object Clone(Object original, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null) throw new ArgumentException("Only GameObjects and Components can be instantiated.");
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<Component>();
            GameObject copy = CloneTree(source, map, pairs);
            copy.name = source.name + "(Clone)";
            for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            PlayerLoop.Activate(copy);
            return (Object)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map, List<Component> pairs)
        {
            var copy = new GameObject(source.name);
            copy._ActiveSelf = source._ActiveSelf;
            map[source] = copy;
            foreach (Component c in source._Components)
            {
                Component cc = c is Transform ? copy.transform : copy.CreateComponent(c.GetType());
                map[c] = cc;
                pairs.Add(c);
                pairs.Add(cc);
            }
            foreach (Transform child in source.transform._Children)
            {
                GameObject cg = CloneTree(child.gameObject, map, pairs);
                cg.transform._Parent = copy.transform;
                copy.transform._Children.Add(cg.transform);
            }
            return copy;
        }

        static readonly Dictionary<Type, FieldInfo[]> _CopiedFields = new Dictionary<Type, FieldInfo[]>();

        static FieldInfo[] CopiedFields(Type type)
        {
            if (_CopiedFields.TryGetValue(type, out FieldInfo[] found)) return found;
            var list = new List<FieldInfo>();
            for (Type t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Object); t = t.BaseType)
            {
                // Copies every instance field, private unserialized ones included; Unity's
                // Instantiate copies only serialized fields (public or marked SerializeField) and
                // leaves the rest as the new component's constructor and field initializers set
                // them.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (t == typeof(Transform) && (f.Name == nameof(Transform._Parent) || f.Name == nameof(Transform._Children))) continue;
                    list.Add(f);
                }
            }
            if (typeof(Behaviour).IsAssignableFrom(type)) list.Add(typeof(Behaviour).GetField(nameof(Behaviour._Enabled), BindingFlags.Instance | BindingFlags.NonPublic));
            return _CopiedFields[type] = list.ToArray();
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in CopiedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // Engine objects are remapped into the copy when they belong to it, else shared; arrays, lists and
        // serializable game classes are copied per instance, as Unity's serializer does.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            // Delegates here, and at the end any other reference type not handled above, such as a
            // dictionary, are shared with the original; Unity serializes neither, so its clone
            // keeps what its own constructor gives.
            if (value == null || value is string || value is Delegate) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsValueType) return value;
            if (map.TryGetValue(value, out object done)) return done;
            if (value is Array array)
            {
                var copy = (Array)array.Clone();
                map[value] = copy;
                Type e = type.GetElementType();
                if (!e.IsPrimitive && !e.IsEnum && e != typeof(string))
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(type);
                map[value] = copy;
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map));
                return copy;
            }
            if (type.IsSerializable && (type.Namespace == null || !type.Namespace.StartsWith("System")))
            {
                object copy = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
                map[value] = copy;
                for (Type t = type; t != null; t = t.BaseType)
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(copy, CopyValue(f.GetValue(value), map));
                return copy;
            }
            return value;
        }
    }
}
