// Stand-in for Unity's player loop, written for this game: it runs the frames, the scripts' message
// methods, coroutines, SendMessage, Instantiate and scene loading. The host (host/) and the tests
// drive it; nothing here is Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly List<Routine> routines = new List<Routine>();
        internal static bool building, prefabMode;
        /// <summary>Set by Application.Quit: the driver ends its loop.</summary>
        public static bool QuitRequested;
        public static int FrameCount;

        /// <summary>Builds objects that are prefabs (kept out of the scene) while it runs.</summary>
        public static T Prefab<T>(Func<T> build)
        {
            prefabMode = true;
            try { return build(); } finally { prefabMode = false; }
        }

        internal static void BuildScene(Action builder)
        {
            building = true;
            try { builder(); } finally { building = false; }
            foreach (GameObject g in objects.ToList())
                foreach (Component c in g.components) Serialization.FillDefaults(c, false);
            foreach (GameObject g in objects.ToList()) if (g.activeInHierarchy && g.transform.parent == null) Activate(g);
        }

        internal static void Activate(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (Component c in g.components.ToList()) Wake(c);
            foreach (Transform t in g.transform.children.ToList()) if (t.gameObject.activeSelf) Activate(t.gameObject);
        }

        internal static void Wake(Component c)
        {
            if (!(c is MonoBehaviour m)) return;
            if (!m.awoken) { m.awoken = true; Call(m, "Awake"); }
            if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnEnable");
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (Transform t in g.transform.children.ToList()) if (t.gameObject.activeSelf) Deactivate(t.gameObject);
            foreach (Component c in g.components.ToList())
                if (c is MonoBehaviour m) { if (m.enabled && m.awoken) Call(m, "OnDisable"); StopCoroutines(m); }
        }

        static readonly Dictionary<(Type, string), MethodInfo> magic = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Magic(Type t, string name)
        {
            if (!magic.TryGetValue((t, name), out MethodInfo mi))
            {
                mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .Where(x => x.Name == name && x.DeclaringType != typeof(Object) && x.DeclaringType != typeof(object))
                    .OrderBy(x => x.GetParameters().Length).FirstOrDefault(x => x.GetParameters().Length == 0);
                magic[(t, name)] = mi;
            }
            return mi;
        }

        /// <summary>Calls a message method by name (no argument); an IEnumerator result runs as a coroutine.</summary>
        internal static void Call(MonoBehaviour m, string name)
        {
            MethodInfo mi = Magic(m.GetType(), name);
            if (mi != null) Invoke(m, mi, Array.Empty<object>());
        }

        internal static object Invoke(MonoBehaviour m, MethodInfo mi, object[] args)
        {
            try
            {
                object r = mi.Invoke(m, args);
                if (r is IEnumerator e) return StartCoroutine(m, e);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            catch (Exception e) when (e is ArgumentException || e is TargetParameterCountException) { Debug.LogException(e); }
            return null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, handle = new Coroutine() };
            r.stack.Push(e);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour m)
        {
            foreach (Routine r in routines) if (r.owner == (object)m) r.Finish();
        }

        class Routine
        {
            public MonoBehaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float until;
            public bool done;
            public Coroutine handle;
            public void Finish() { done = true; handle.done = true; }
        }

        static void Step(Routine r)
        {
            while (!r.done)
            {
                if (r.owner == null || !r.owner.gameObject.activeInHierarchy) { r.Finish(); return; }
                IEnumerator e = r.stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception x) { Debug.LogException(x); r.Finish(); return; }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0) { r.Finish(); return; }
                    continue;
                }
                object y = e.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                r.wait = y;
                // Routines resume in the order in which they yielded, as in Unity.
                routines.Remove(r); routines.Add(r);
                if (y is WaitForSeconds w) r.until = Time.time + w.seconds;
                return;
            }
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            switch (r.wait)
            {
                case WaitForEndOfFrame _: return endOfFrame;
                case WaitForSeconds _: return !endOfFrame && Time.time >= r.until - 1e-5f;
                case Coroutine c: return !endOfFrame && c.done;
                case WWW w: return !endOfFrame && w.isDone;
                default: return !endOfFrame;
            }
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
                if (!r.done && Ready(r, endOfFrame)) Step(r);
            routines.RemoveAll(r => r.done);
        }

        static IEnumerable<MonoBehaviour> Live() => objects.ToList().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components.ToList()).OfType<MonoBehaviour>();

        /// <summary>Runs one frame of the given length.</summary>
        public static void Frame(float dt)
        {
            FrameCount++;
            Time.Advance(dt);
            Input.BeginFrame();
            Pointer.BeginFrame();
            foreach (MonoBehaviour m in Live().ToList())
                if (!m.started && m.enabled && m.gameObject.activeInHierarchy) { m.started = true; Call(m, "Start"); }
            foreach (MonoBehaviour m in Live().ToList())
                if (m.started && m.enabled && m.gameObject.activeInHierarchy) Call(m, "Update");
            // A routine that first yields during this frame's Start or Update, or during one of
            // its messages, is stepped again in this same pass, because its wait is already set
            // and nothing marks it as new. Unity resumes a yield return null only in the next
            // frame.
            RunRoutines(false);
            // No FixedUpdate or LateUpdate message is ever sent in this stub. Physics steps once
            // per frame here, after Update and the coroutines. Unity calls FixedUpdate and steps
            // physics in its fixed loop before Update, and calls LateUpdate after the coroutines.
            PhysicsWorld.Step(dt);
            Animation.StepAll(Time.deltaTime);
            iTween.StepAll(Time.deltaTime);
            // Destroy is done after the update loop, before rendering and end-of-frame coroutines.
            DestroyQueued();
            GUI.BeginFrame();
            foreach (MonoBehaviour m in Live().ToList())
                if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnGUI");
            GUI.EndFrame();
            RunRoutines(true);
            DestroyQueued();
            Input.EndFrame();
            SceneManager.LoadPending();
        }

        static void DestroyQueued()
        {
            foreach (Object o in destroyQueue.ToList())
            {
                if (o.destroyed) continue;
                if (o is GameObject g) DestroyTree(g);
                else if (o is Component c) { if (c is MonoBehaviour m) { if (m.enabled && m.awoken && c.gameObject.activeInHierarchy) Call(m, "OnDisable"); StopCoroutines(m); } c.gameObject.components.Remove(c); c.destroyed = true; }
            }
            destroyQueue.Clear();
        }

        /// <summary>
        /// No OnDestroy message is sent here, or anywhere in this stub, unlike Unity, which calls
        /// OnDestroy on each destroyed script that was awoken.
        /// </summary>
        internal static void DestroyTree(GameObject g)
        {
            if (g.activeInHierarchy) Deactivate(g);
            foreach (GameObject x in Tree(g)) { x.destroyed = true; foreach (Component c in x.components) c.destroyed = true; objects.Remove(x); }
            g.transform.parent?.children.Remove(g.transform);
        }

        static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.ToList().SelectMany(t => Tree(t.gameObject)));

        /// <summary>Unloads every object not kept by DontDestroyOnLoad (scene change).</summary>
        internal static void Unload()
        {
            var gone = objects.Where(g => g.transform.parent == null && !g.keep).ToList();
            foreach (GameObject g in gone) if (g.activeInHierarchy) Deactivate(g);
            foreach (GameObject g in gone) DestroyTree(g);
            routines.RemoveAll(r => r.owner == null || r.owner.destroyed);
        }

        /// <summary>Sends a message with no argument to every live script (pause, quit).</summary>
        public static void Broadcast(string method, object arg)
        {
            foreach (MonoBehaviour m in Live().ToList())
            {
                MethodInfo mi = arg == null ? Magic(m.GetType(), method)
                    : m.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { arg.GetType() }, null);
                if (mi != null) Invoke(m, mi, arg == null ? Array.Empty<object>() : new[] { arg });
            }
        }

        /// <summary>Quits as Unity does: OnApplicationQuit to every script, then OnDisable.</summary>
        public static void QuitApplication()
        {
            Broadcast("OnApplicationQuit", null);
            // Quitting sends OnDisable but never OnDestroy here; Unity also destroys the objects
            // on quit and calls their OnDestroy.
            foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && g.activeInHierarchy) Deactivate(g);
            PlayerPrefs.Save();
            QuitRequested = true;
        }

        /// <summary>Forgets every object and the scene state (a fresh start of the app in the same process).</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects.ToList()) { g.destroyed = true; foreach (Component c in g.components) c.destroyed = true; }
            objects.Clear(); routines.Clear(); destroyQueue.Clear();
            QuitRequested = false;
            Time.ResetClock();
            Input.Release();
            GUI.Clear();
            iTween.Clear();
            Application.ResetHandlers();
            SceneManager.ResetState();
            foreach (Type t in typeof(Engine).Assembly.GetTypes().Concat(AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == "Game").SelectMany(a => a.GetTypes())))
                foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                    if (f.GetCustomAttribute<NonSerializedAttribute>() != null && !f.IsLiteral && !f.IsInitOnly && !t.IsGenericTypeDefinition)
                        f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        }

        /// <summary>All live GameObjects, for the driver (scene look-ups, screen points).</summary>
        public static IEnumerable<GameObject> Objects => objects.Where(g => g.activeInHierarchy);
    }

    /// <summary>Touch-down raycasts from the camera and calls OnMouseDown on the hit object, OnMouseExit when the touch leaves it.</summary>
    static class Pointer
    {
        static GameObject over;

        static GameObject Hit()
        {
            Camera cam = Camera.main;
            return cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h) ? h.collider.gameObject : null;
        }

        internal static void BeginFrame()
        {
            // Only OnMouseDown and OnMouseExit exist in this stub, and OnMouseExit also fires when
            // the button is released over the object. Unity also sends OnMouseEnter, OnMouseOver,
            // OnMouseDrag, OnMouseUp and OnMouseUpAsButton, and sends OnMouseExit only when the
            // pointer leaves the collider.
            if (Input.down) { over = Hit(); if (over != null) Send(over, "OnMouseDown"); }
            else if (over != null && (!Input.GetMouseButton(0) || Hit() != over)) { GameObject g = over; over = null; Send(g, "OnMouseExit"); }
        }

        static void Send(GameObject g, string method)
        {
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
                if (m.enabled && g.activeInHierarchy) Engine.Call(m, method);
        }
    }

    /// <summary>SendMessage: finds the receiver by name on every script of the object.</summary>
    static class Messages
    {
        internal static void Send(GameObject g, string method, object value, bool hasValue)
        {
            bool received = false;
            foreach (MonoBehaviour m in g.components.OfType<MonoBehaviour>().ToList())
            {
                var all = m.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(x => x.Name == method && x.DeclaringType != typeof(Object)).ToList();
                MethodInfo mi = null; object[] args = Array.Empty<object>();
                if (hasValue) mi = all.FirstOrDefault(x => x.GetParameters().Length == 1 && (value == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(value)));
                if (mi != null) args = new[] { value };
                else mi = all.FirstOrDefault(x => x.GetParameters().Length == 0);
                if (mi == null) continue;
                received = true;
                Engine.Invoke(m, mi, args);
            }
            if (!received) Debug.LogError("SendMessage " + method + " has no receiver!");
        }
    }

    /// <summary>Instantiate: copies a GameObject tree with its components, remapping references inside it.</summary>
    static class Cloner
    {
        internal static GameObject Clone(GameObject source, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>();
            var pairs = new List<(Component, Component)>();
            GameObject copy = CloneTree(source, null, map, pairs);
            foreach (var (from, to) in pairs) CopyFields(from, to, map);
            return copy;
        }

        static GameObject CloneTree(GameObject s, Transform parent, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            bool pm = Engine.prefabMode; Engine.prefabMode = false;
            // A root whose name already ends in "(Clone)" keeps its name here, unlike Unity's
            // Instantiate, which appends "(Clone)" again.
            var g = new GameObject(s.name.EndsWith("(Clone)") || parent != null ? s.name : s.name + "(Clone)") { tag = s.tag, layer = s.layer };
            Engine.prefabMode = pm;
            g.selfActive = s.selfActive;
            map[s] = g; map[s.transform] = g.transform;
            g.transform.SetParent(parent, false);
            g.transform.localPosition = s.transform.localPosition;
            g.transform.localRotation = s.transform.localRotation;
            g.transform.localScale = s.transform.localScale;
            foreach (Component c in s.components.Skip(1))
            {
                var n = (Component)Activator.CreateInstance(c.GetType());
                n.gameObjectRef = g;
                g.components.Add(n);
                map[c] = n;
                pairs.Add((c, n));
            }
            foreach (Transform t in s.transform.children) CloneTree(t.gameObject, g.transform, map, pairs);
            return g;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            // Every instance field is copied here, including private unmarked and NonSerialized
            // ones, unlike Unity's Instantiate, which copies only the fields it serializes.
            for (Type t = from.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.Name != "gameObjectRef" && f.Name != "awoken" && f.Name != "started")
                        f.SetValue(to, Copy(f.GetValue(from), map));
            if (to is ICloneHook h) h.Cloned(map);
        }

        internal static object Copy(object v, Dictionary<object, object> map)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) n.SetValue(Copy(a.GetValue(i), map), i);
                return n;
            }
            Type t = v.GetType();
            if (t.IsClass && t != typeof(string) && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t))
            {
                object n = Activator.CreateInstance(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) f.SetValue(n, Copy(f.GetValue(v), map));
                return n;
            }
            return v;
        }
    }

    internal interface ICloneHook { void Cloned(Dictionary<object, object> map); }
}

namespace UnityEngine
{
    public sealed class Coroutine { internal bool done; }
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
