// Stand-in for the Unity player's main loop (Load, Frame, Wait, Later and the pointer): loads a fresh world, runs frames
// of 1/60 s (lifecycle messages, invokes, coroutines, animators, destroys) and feeds the pointer to Input and the UI.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Action> later = new List<Action>();
        static bool building, endOfFrame, pressedDirect;
        static GameObject pressed;

        // A fresh world, as entering play mode; the scene is built by the game's [RuntimeInitializeOnLoadMethod] methods.
        public static void Load(Assembly game)
        {
            foreach (GameObject o in objects)
            {
                o.destroyed = true;
                foreach (Component c in o.components)
                    c.destroyed = true;
            }
            objects.Clear();
            components.Clear();
            invokes.Clear();
            coroutines.Clear();
            pendingDestroy.Clear();
            later.Clear();
            pressed = null;
            Time.Reset();
            Input.Reset();
            EventSystem.current = null;
            Advertisement.Reset();
            PlayerPrefs.Reload();

            // Domain reload: the game's static fields back to their defaults, then their initializers again.
            Type[] types = game.GetTypes().Where(t => !t.ContainsGenericParameters).ToArray();
            foreach (Type t in types)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsLiteral && !f.IsInitOnly)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            foreach (Type t in types)
                if (t.TypeInitializer != null)
                    Rerun(t.TypeInitializer);

            // While building is set, Wake returns at once, so components made by the load methods
            // get Awake and OnEnable only after all of those methods have run. In Unity, adding a
            // component to an active object calls its Awake and OnEnable right away.
            building = true;
            try
            {
                foreach (Type t in types)
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute)))
                            m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            finally
            {
                building = false;
            }
            foreach (Component c in components.ToArray())
                Wake(c);
        }

        // Reflection's TypeInitializer.Invoke does not run an initializer twice; a call from IL does.
        static void Rerun(ConstructorInfo cctor)
        {
            var dm = new DynamicMethod("rerun", null, Type.EmptyTypes, cctor.DeclaringType, true);
            ILGenerator il = dm.GetILGenerator();
            il.Emit(OpCodes.Call, cctor);
            il.Emit(OpCodes.Ret);
            dm.Invoke(null, null);
        }

        /// <summary>
        /// Only Start and Update are sent to behaviours here. FixedUpdate and LateUpdate are never
        /// sent, unlike Unity, which calls them on enabled behaviours: LateUpdate once each frame
        /// and FixedUpdate once per physics step.
        /// </summary>
        public static void Frame()
        {
            Time.Advance();
            Action[] actions = later.ToArray();
            later.Clear();
            foreach (Action a in actions)
                Call(a);
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && m.live && !m.started)
                {
                    m.started = true;
                    Send(m, "Start");
                }
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour m && m.live && m.started)
                    Send(m, "Update");
            foreach (var i in invokes.Where(i => i.due <= Time.time).OrderBy(i => i.due).ToList())
                if (invokes.Remove(i) && !i.target.destroyed)
                    Send(i.target, i.method);
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.stopped && !(co.wait is WaitForEndOfFrame) && co.frame < Time.frameCount && (!(co.wait is WaitForSeconds) || Time.time >= co.due))
                    Step(co);
            foreach (Component c in components.ToArray())
                if (c is Animator a && a.live)
                    a.Advance();
            endOfFrame = true;
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.stopped && co.wait is WaitForEndOfFrame && co.frame <= Time.frameCount)
                    Step(co);
            endOfFrame = false;
            Object[] dead = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in dead)
                DestroyNow(o);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = Math.Max(1, (int)Math.Round(seconds * 60)); i > 0; i--)
                Frame();
        }

        public static void Later(Action action) => later.Add(action);

        // ---- lifecycle ----

        internal static void Activate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
                foreach (Component c in t.gameObject.components.ToArray())
                    Wake(c);
        }

        internal static void Wake(Component c)
        {
            if (building || c.destroyed || !c.gameObject.activeInHierarchy)
                return;
            if (!c.awoken)
            {
                c.awoken = true;
                Send(c, "Awake");
            }
            if (!c.live && c.On && !c.destroyed && c.gameObject.activeInHierarchy)
            {
                c.live = true;
                Send(c, "OnEnable");
            }
        }

        internal static void Deactivate(GameObject go)
        {
            foreach (Transform t in go.transform.Subtree())
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    Sleep(c);
                    StopCoroutines(co => co.owner == (object)c);
                }
        }

        internal static void Sleep(Component c)
        {
            if (c.live)
            {
                c.live = false;
                Send(c, "OnDisable");
            }
        }

        /// <summary>
        /// Destroyed components get only OnDisable, and only if they were live; no OnDestroy is
        /// ever sent. Unity also calls OnDestroy on each destroyed component that had been awoken.
        /// </summary>
        static void DestroyNow(Object o)
        {
            if (o.destroyed)
                return;
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                    Deactivate(go);
                go.transform._parent?.children.Remove(go.transform);
                foreach (Transform t in go.transform.Subtree())
                {
                    t.gameObject.destroyed = true;
                    t.gameObject.components.ForEach(Forget);
                }
            }
            else if (o is Component c)
            {
                Sleep(c);
                c.gameObject.components.Remove(c);
                Forget(c);
            }
            o.destroyed = true;
        }

        static void Forget(Component c)
        {
            c.destroyed = true;
            invokes.RemoveAll(i => i.target == (object)c);
            StopCoroutines(co => co.owner == (object)c);
        }

        // ---- messages ----

        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        // The parameterless instance method of that name, private ones and base classes' included.
        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out MethodInfo m))
            {
                for (Type t = type; m == null && t != null; t = t.BaseType)
                    m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                methods[(type, name)] = m;
            }
            return m;
        }

        internal static void Send(object target, string name)
        {
            MethodInfo m = FindMethod(target.GetType(), name);
            if (m != null)
                Call(() => m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null));
        }

        // As in Unity, an exception in a message is logged and the loop goes on.
        static void Call(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, routine = routine, method = method };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            bool more = false;
            Call(() => more = co.routine.MoveNext());
            if (co.stopped)
                return;
            if (!more)
            {
                co.stopped = true;
                coroutines.Remove(co);
                return;
            }
            co.wait = co.routine.Current;
            // A WaitForEndOfFrame yielded in the end-of-frame phase waits for the next frame's end.
            co.frame = Time.frameCount + (endOfFrame && co.wait is WaitForEndOfFrame ? 1 : 0);
            if (co.wait is WaitForSeconds w)
                co.due = Time.time + w.seconds;
        }

        internal static void StopCoroutines(Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.FindAll(which))
                co.stopped = true;
            coroutines.RemoveAll(which);
        }

        // ---- pointer ----

        public static void PointerDown(Vector2 screen)
        {
            Input.Press(screen);
            GameObject hit = EventSystem.Raycast(screen).FirstOrDefault();
            pressedDirect = false;
            pressed = hit == null ? null : Execute<IPointerDownHandler>(hit, h => h.OnPointerDown(Data())) ?? Handler<IPointerClickHandler>(hit);
        }

        public static void PointerDown(GameObject ui)
        {
            Input.Press(Centre(ui));
            pressedDirect = true;
            pressed = Execute<IPointerDownHandler>(ui, h => h.OnPointerDown(Data())) ?? Handler<IPointerClickHandler>(ui);
        }

        public static void PointerMove(Vector2 screen) => Input.mousePosition = screen;

        public static void PointerUp()
        {
            Input.Release();
            GameObject p = pressed;
            pressed = null;
            if (p == null)
                return;
            Run<IPointerUpHandler>(p, h => h.OnPointerUp(Data()));
            if (pressedDirect || EventSystem.Raycast(Input.mousePosition).Any(h => IsUnder(h.transform, p.transform)))
                Run<IPointerClickHandler>(p, h => h.OnPointerClick(Data()));
        }

        // The screen point at the element's centre, through the camera of the root canvas above it.
        public static Vector2 Centre(GameObject ui)
        {
            Vector3 world = ui.transform is RectTransform r ? r.TransformPoint(r.rect.center) : ui.transform.position;
            Canvas canvas = null;
            for (Transform t = ui.transform; t != null; t = t.parent)
                canvas = t.GetComponent<Canvas>() ?? canvas;
            return canvas == null ? world : canvas.WorldToScreen(world);
        }

        static PointerEventData Data() => new PointerEventData(EventSystem.current) { position = Input.mousePosition };

        static bool IsUnder(Transform t, Transform top)
        {
            for (; t != null; t = t.parent)
                if (t == top)
                    return true;
            return false;
        }

        // The object itself or its nearest parent with an enabled component that handles T.
        static GameObject Handler<T>(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
                if (t.gameObject.components.Any(c => c is T && c.live))
                    return t.gameObject;
            return null;
        }

        static void Run<T>(GameObject go, Action<T> act)
        {
            foreach (Component c in go.components.ToArray())
                if (c is T h && c.live)
                    Call(() => act(h));
        }

        static GameObject Execute<T>(GameObject go, Action<T> act)
        {
            GameObject h = Handler<T>(go);
            if (h != null)
                Run(h, act);
            return h;
        }
    }
}
