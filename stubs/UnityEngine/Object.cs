// Stand-in for UnityEngine.Object: name, Destroy (at the end of the frame; a destroyed object equals null),
// Instantiate (copies a hierarchy and points references into the original at the copy) and FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] string _name = "";
        [NonSerialized] internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;

        public static void Destroy(Object obj)
        {
            if (obj != null)
                PlayerLoop.pendingDestroy.Add(obj);
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return PlayerLoop.components.OfType<T>().Where(c => !c.destroyed && (c as Component).gameObject.activeInHierarchy).ToArray();
        }

        // The copy is a root object named as the original, with every component's serialized fields copied.
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject root = original as GameObject ?? (original as Component).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            // Every copied object, the root included, keeps its source's name here; Unity appends
            // " (Clone)" to the root copy's name.
            GameObject copy = CloneTree(root, null, map, pairs);
            foreach (var (from, to) in pairs)
                CopyFields(from, to, map);
            if (copy.activeSelf)
                PlayerLoop.Activate(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var c = new GameObject(g.name, g.transform is RectTransform) { tag = g.tag };
            c.activeSelf = g.activeSelf;
            map[g] = c;
            map[g.transform] = c.transform;
            pairs.Add((g.transform, c.transform));
            if (parent != null)
            {
                c.transform._parent = parent;
                parent.children.Add(c.transform);
            }
            foreach (Component k in g.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(k.GetType(), true);
                c.Attach(n);
                map[k] = n;
                pairs.Add((k, n));
            }
            foreach (Transform child in g.transform.children)
                CloneTree(child.gameObject, c.transform, map, pairs);
            return c;
        }

        // Stand-in classes copy every field not marked [NonSerialized]; game classes their public and [SerializeField] fields.
        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = t.Assembly == typeof(Object).Assembly ||
                        (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType);
                    if (serialized && (f.Attributes & FieldAttributes.NotSerialized) == 0)
                        f.SetValue(to, Remap(f.GetValue(from), map));
                }
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v is Type || v.GetType().IsValueType)
                return v;
            if (map.TryGetValue(v, out object done))
                return done;
            if (v is Object)
                return v;
            Type t = v.GetType();
            if (v is Delegate d)
            {
                Delegate[] parts = d.GetInvocationList();
                if (parts.Length > 1)
                    return map[v] = Delegate.Combine(parts.Select(p => (Delegate)Remap(p, map)).ToArray());
                object target = Remap(d.Target, map);
                return map[v] = target == d.Target ? d : Delegate.CreateDelegate(t, target, d.Method);
            }
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                map[v] = na;
                for (int i = 0; i < a.Length; i++)
                    na.SetValue(Remap(a.GetValue(i), map), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                map[v] = nl;
                foreach (object e in (IList)v)
                    nl.Add(Remap(e, map));
                return nl;
            }
            // Stand-in data (UnityEvent, EventTrigger.Entry), [Serializable] game classes and closures are copied field by field.
            if (t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(CompilerGeneratedAttribute)) || (t.Attributes & TypeAttributes.Serializable) != 0 && t.Assembly != typeof(object).Assembly)
            {
                // UnityEvent is copied this way together with its listener list and remapped
                // delegates, so listeners added with AddListener carry over to the copy; Unity
                // copies only persistent listeners.
                object c = memberwiseClone.Invoke(v, null);
                map[v] = c;
                for (Type k = t; k != null; k = k.BaseType)
                    foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(c, Remap(f.GetValue(v), map));
                return c;
            }
            // Other reference types, such as a Dictionary, end up shared with the original; Unity
            // does not serialize them, so its copy keeps the value set by its own field
            // initializer.
            return v;
        }
    }
}
