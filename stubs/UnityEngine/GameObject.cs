// Stand-in for Unity's GameObject, Component and Behaviour: components, active flags, enabled flags, Find.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] bool active = true;
        /// <summary>
        /// Any string is accepted as a tag here; in Unity, setting a tag that is not defined in the
        /// project throws.
        /// </summary>
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components) : this(name, components.Contains(typeof(RectTransform)))
        {
            foreach (Type t in components)
                if (t != typeof(RectTransform))
                    AddComponent(t);
        }

        internal GameObject(string name, bool rect)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            Attach(rect ? new RectTransform() : new Transform());
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool activeSelf
        {
            get => active;
            internal set => active = value;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            bool parentActive = transform.parent == null || transform.parent.gameObject.activeInHierarchy;
            active = value;
            if (!parentActive)
                return;
            if (value)
                PlayerLoop.Activate(this);
            else
                PlayerLoop.Deactivate(this);
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            PlayerLoop.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type t)
        {
            // UI components live on a RectTransform.
            if ((typeof(UIBehaviour).IsAssignableFrom(t) || t == typeof(Canvas)) && !(transform is RectTransform))
                transform.BecomeRect();
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null)
                    AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(t, true);
            Attach(c);
            c.Added();
            PlayerLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default;
        }

        public Component GetComponent(Type t) => components.FirstOrDefault(t.IsInstanceOfType);

        // By name, or by path ("A/B"; "/A/B" from a root), among active objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            string rest = string.Join("/", parts.Skip(1));
            foreach (GameObject o in PlayerLoop.objects)
                if (!o.destroyed && o.name == parts[0] && o.activeInHierarchy && (!name.StartsWith("/") || o.transform.parent == null))
                {
                    Transform t = parts.Length == 1 ? o.transform : o.transform.Find(rest);
                    if (t != null && t.gameObject.activeInHierarchy)
                        return t.gameObject;
                }
            return null;
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject go;
        [NonSerialized] internal bool awoken, started, live;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();

        /// <summary>
        /// Parents are searched whether or not their objects are active; Unity's
        /// GetComponentInParent without includeInactive returns only components on active
        /// GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return default;
        }

        // Whether the component counts as enabled (Behaviour has a flag; others always are).
        internal virtual bool On => true;

        // Called once after AddComponent attaches it (not for Instantiate's copies).
        internal virtual void Added() { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        internal override bool On => m_Enabled;
        public bool isActiveAndEnabled => live;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value)
                    return;
                m_Enabled = value;
                if (value)
                    PlayerLoop.Wake(this);
                else
                    PlayerLoop.Sleep(this);
            }
        }
    }
}
