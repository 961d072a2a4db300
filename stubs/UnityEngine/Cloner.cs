// Stand-in for the Unity engine (not a rebuild of it): Instantiate. It copies the object, its children
// and their components; a script's serialized fields (public or [SerializeField]) are copied, the rest
// keep their initial values, and references into the copied hierarchy point into the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, FieldInfo[]> engineFields = new Dictionary<Type, FieldInfo[]>();
        static readonly HashSet<string> bookkeeping = new HashSet<string>
        {
            "destroyed", "gameObjectValue", "awoken", "started", "startQueued", "parentValue", "children",
        };

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (serialized.TryGetValue(type, out FieldInfo[] fields)) return fields;
            return serialized[type] = AllFields(type)
                .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)))
                .Where(f => !typeof(Delegate).IsAssignableFrom(f.FieldType))
                .ToArray();
        }

        static FieldInfo[] CopiedFields(Type type)
        {
            if (type.Assembly != typeof(Object).Assembly) return SerializedFields(type);
            if (engineFields.TryGetValue(type, out FieldInfo[] fields)) return fields;
            return engineFields[type] = AllFields(type).Where(f => !bookkeeping.Contains(f.Name) && !f.IsInitOnly).ToArray();
        }

        internal static Object Instantiate(Object original, Action<GameObject> place)
        {
            if (original is GameObject go) return Clone(go, place);
            if (original is Component c)
            {
                GameObject copy = Clone(c.gameObject, place);
                return copy.components[c.gameObject.components.IndexOf(c)];
            }
            throw new ArgumentException("Instantiate: " + original);
        }

        static GameObject Clone(GameObject source, Action<GameObject> place)
        {
            var map = new Dictionary<Object, Object>();
            var pairs = new List<(Component from, Component to)>();
            bool before = Engine.messagesOn;
            Engine.messagesOn = false;
            GameObject root;
            try
            {
                root = CopyObject(source, null, map, pairs);
                root.name = source.name + "(Clone)";
                root.transform.localScale = source.transform.localScale;
                foreach (var (from, to) in pairs)
                    foreach (FieldInfo f in CopiedFields(from.GetType()))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                root.transform.localPosition = source.transform.position;
                place?.Invoke(root);
            }
            finally { Engine.messagesOn = before; }
            if (!root.isAsset && Engine.messagesOn && root.activeInHierarchy)
                foreach (GameObject g in root.transform.Walk())
                    if (g.activeInHierarchy) foreach (Component c in g.components.ToArray()) Engine.Activate(c);
            return root;
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            copy.activeSelfValue = source.activeSelfValue;
            map[source] = copy;
            for (int i = 0; i < source.components.Count; i++)
            {
                Component from = source.components[i];
                Component to = i == 0 ? copy.transform : copy.AddComponentInternal(from.GetType());
                if (from is Behaviour b) ((Behaviour)to).SetEnabledQuietly(b.enabled);
                map[from] = to;
                pairs.Add((from, to));
            }
            if (parent != null) copy.transform.SetParent(parent, false);
            foreach (Transform child in source.transform.children.ToArray())
                CopyObject(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case Array a:
                    var arr = (Array)a.Clone();
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(CopyValue(arr.GetValue(i), map), i);
                    return arr;
                case IList list when value.GetType().IsGenericType:
                    var newList = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) newList.Add(CopyValue(item, map));
                    return newList;
                // A UnityEvent field of the copy starts with no listeners, even ones that the
                // host's scene definition added. In Unity, listeners set in the Inspector are
                // serialized and carried over to the copy; only those added by script are dropped.
                case Events.UnityEventBase _:
                    return Activator.CreateInstance(value.GetType());
                // Any other reference-type value, such as an instance of a plain [Serializable]
                // class, is shared with the original here. Unity serializes such a field by value,
                // so its copy gets its own instance.
                default: return value;
            }
        }
    }
}
