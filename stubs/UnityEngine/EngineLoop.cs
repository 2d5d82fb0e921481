// Stand-in for the Unity engine: the player loop (lifecycle messages, coroutines, end-of-frame Destroy), scene completion with blank objects, and the host-facing API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Game time of one frame (scaled by Time.timeScale).</summary>
        public const float FrameTime = 0.02f;
        /// <summary>Called by SceneManager.LoadScene(int), after the engine destroyed every object (OnDisable/OnDestroy ran).</summary>
        public static Action<int> SceneLoader;
        /// <summary>Called with each component about to be completed (in the scene or on a blank object): the host gives it
        /// what every scene or prefab part of its type holds.</summary>
        public static Action<Component> Completing;
        /// <summary>Set by Application.Quit().</summary>
        public static bool QuitRequested;
        /// <summary>Alive root objects (Resources templates excluded).</summary>
        public static IEnumerable<GameObject> Roots => roots.Where(g => g).ToArray();

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static int frame;
        internal static double time;
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Coroutine> routines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static readonly Dictionary<Type, FieldInfo[]> refFields = new Dictionary<Type, FieldInfo[]>();
        static bool inStep, inEndPass;
        static int? pendingScene;
        const int MaxBlankDepth = 6;

        /// <summary>One frame: Start (new behaviours), FixedUpdate, Update, coroutines, LateUpdate, OnGUI, end-of-frame coroutines, Destroy.</summary>
        public static void Step()
        {
            inStep = true;
            frame++;
            try
            {
                EndOfFrame();
                // Every frame has the same length, unlike Unity, where deltaTime follows real
                // frame time.
                Time.delta = FrameTime * Time.scale;
                time += Time.delta;
                Input.BeginFrame();
                // FixedUpdate runs exactly once per frame, even at timeScale 0. Unity runs it zero
                // or more times per frame and not at all while time is stopped.
                Pass("FixedUpdate", true);
                Pass("Update", false);
                RunRoutines(false);
                Pass("LateUpdate", false);
                Pass("OnGUI", false);
                inEndPass = true;
                RunRoutines(true);
                inEndPass = false;
                EndOfFrame();
            }
            finally { inStep = inEndPass = false; Input.EndFrame(); }
        }

        /// <summary>Steps frames for the given seconds (at least one frame).</summary>
        public static void Run(float seconds)
        {
            for (int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-3)); n > 0; n--) Step();
        }

        /// <summary>Destroys everything at once (no messages), resets Time and the Resources cache.</summary>
        public static void Reset()
        {
            foreach (var g in roots.ToArray()) Mark(g);
            foreach (var o in Resources.cache.Values) if (o is GameObject g) Mark(g); else o.destroyed = true;
            roots.Clear(); live.Clear(); routines.Clear(); doomed.Clear(); Resources.cache.Clear();
            frame = 0; time = 0; Time.delta = 0; Time.scale = 1;
            pendingScene = null; QuitRequested = false; inStep = inEndPass = false;
            Input.EndFrame(); Input.ClearClick();
        }

        // ---- lifecycle ----
        static void Pass(string message, bool starting)
        {
            live.RemoveAll(b => { if (b.live) return false; b.listed = false; return true; });
            foreach (var b in live.ToArray())
            {
                if (!b.live) continue;
                if (!b.started)
                {
                    if (!starting) continue;
                    b.started = true;
                    Call(b, "Start");
                    if (!b.live) continue;
                }
                Call(b, message);
            }
        }

        internal static void Refresh(GameObject g)
        {
            bool active = g.activeInHierarchy;
            foreach (var c in g.comps.ToArray())
                if (c is MonoBehaviour b) { if (!active) StopRoutines(b, null); Sync(b); }
            foreach (var ch in g.tr.children.ToArray()) Refresh(ch.go);
        }

        // Awake once when the object is active; OnEnable/OnDisable when "active and enabled" changes.
        internal static void Sync(MonoBehaviour b)
        {
            if (b.destroyed || b.go is null) return;
            if (!b.awoken && b.go.activeInHierarchy) { b.awoken = true; Call(b, "Awake"); }
            bool on = b.enabledFlag && !b.removing && !b.destroyed && b.go.activeInHierarchy;
            if (on == b.live) return;
            b.live = on;
            if (on && !b.listed) { b.listed = true; live.Add(b); }
            Call(b, on ? "OnEnable" : "OnDisable");
        }

        internal static Component AddRaw(GameObject g, Type t)
        {
            if (t == typeof(Transform)) return g.tr;
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.type is not null && g.Find(r.type) is null) AddRaw(g, r.type);
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = g;
            g.comps.Add(c);
            return c;
        }

        internal static Component AddComponent(GameObject g, Type t)
        {
            int first = g.comps.Count;
            var c = AddRaw(g, t);
            foreach (var b in g.comps.Skip(first).OfType<MonoBehaviour>().ToArray()) Sync(b);
            return c;
        }

        internal static void SetParent(Transform t, Transform p)
        {
            if (ReferenceEquals(t.parentT, p)) return;
            for (var x = p; x is not null; x = x.parentT) if (ReferenceEquals(x, t)) return;
            var g = t.go;
            bool before = g.activeInHierarchy;
            var world = t.position;
            if (t.parentT is not null) RemoveRef(t.parentT.children, t); else RemoveRef(roots, g);
            t.parentT = p;
            if (p is not null) p.children.Add(t); else if (!g.template) roots.Add(g);
            t.position = world;
            if (before != g.activeInHierarchy) Refresh(g);
        }

        // ---- messages (found by name, any visibility, most-derived first) ----
        static MethodInfo[] Methods(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var r)) return r;
            var list = new List<MethodInfo>();
            for (var t = type; t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1) list.Add(m);
            return methods[(type, name)] = list.ToArray();
        }

        internal static MethodInfo Pick(Type type, string name, object value, bool hasValue)
        {
            MethodInfo zero = null, one = null;
            foreach (var m in Methods(type, name))
            {
                var ps = m.GetParameters();
                if (ps.Length == 0) zero ??= m;
                else if (value is null || ps[0].ParameterType.IsInstanceOfType(value)) one ??= m;
            }
            return hasValue ? one ?? zero : zero ?? one;
        }

        static void Call(MonoBehaviour b, string name)
        {
            if (!messages.TryGetValue((b.GetType(), name), out var m))
                messages[(b.GetType(), name)] = m = Methods(b.GetType(), name).FirstOrDefault(x => x.GetParameters().Length == 0);
            if (m is not null) Invoke(b, m, null);
        }

        static void Invoke(MonoBehaviour b, MethodInfo m, object[] args)
        {
            object r;
            try { r = m.Invoke(b, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e, b); return; }
            catch (Exception e) { Debug.LogException(e, b); return; }
            if (r is IEnumerator routine) StartRoutine(b, routine, null);
        }

        static int SendTo(GameObject g, string name, object value, bool hasValue)
        {
            int n = 0;
            if (g is null || !g.activeInHierarchy) return 0;
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray())
            {
                var m = b.destroyed ? null : Pick(b.GetType(), name, value, hasValue);
                if (m is null) continue;
                n++;
                Invoke(b, m, m.GetParameters().Length == 1 ? new[] { value } : null);
            }
            return n;
        }

        internal static void Send(GameObject g, string name, object value, bool hasValue, SendMessageOptions options)
        {
            if (SendTo(g, name, value, hasValue) == 0 && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        internal static void Broadcast(GameObject g, string name, SendMessageOptions options)
        {
            int n = Collect(g, new List<GameObject>()).Sum(x => SendTo(x, name, null, false));
            if (n == 0 && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + name + " has no receiver!");
        }

        // ---- coroutines ----
        internal static Coroutine StartRoutine(MonoBehaviour b, IEnumerator routine, string name)
        {
            if (routine is null) return null;
            if (b.go is null || b.destroyed || !b.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = b, name = name };
            co.stack.Push(routine);
            (b.routines ??= new List<Coroutine>()).Add(co);
            routines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopRoutines(MonoBehaviour b, string name)
        {
            if (b.routines is null) return;
            foreach (var co in b.routines) if (name is null || co.name == name) co.done = true;
            b.routines.RemoveAll(co => co.done);
        }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e, co.owner); co.done = true; break; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    co.done = co.stack.Count == 0;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
                co.waitFor = y as Coroutine;
                if (co.waitFor is not null && !co.waitFor.done) (co.waitFor.waiters ??= new List<Coroutine>()).Add(co);
                co.endOfFrame = y is WaitForEndOfFrame;
                co.until = y is WaitForSeconds w ? time + w.seconds : 0;
                co.resumeFrame = co.endOfFrame && inStep && !inEndPass ? frame : frame + 1;
                return;
            }
            // A coroutine waiting on this one resumes as soon as it finishes, as in Unity.
            foreach (var w in co.waiters ?? new List<Coroutine>())
                if (!w.done && ReferenceEquals(w.waitFor, co) && w.owner.go is not null && w.owner.go.activeInHierarchy) Advance(w);
        }

        static void RunRoutines(bool endPass)
        {
            foreach (var co in routines.ToArray())
            {
                if (co.done || co.endOfFrame != endPass || frame < co.resumeFrame) continue;
                var b = co.owner;
                if (b.destroyed || b.go is null || !b.go.activeInHierarchy) { co.done = true; continue; }
                if (time + 1e-6 < co.until || (co.waitFor is not null && !co.waitFor.done)) continue;
                Advance(co);
            }
            routines.RemoveAll(co => co.done);
        }

        // ---- destroy and scenes ----
        internal static void QueueDestroy(Object o)
        {
            if (!o || o.queued) return;
            o.queued = true;
            doomed.Add(o);
        }

        static void EndOfFrame()
        {
            while (doomed.Count > 0)
            {
                var batch = doomed.ToArray();
                doomed.Clear();
                foreach (var o in batch) { o.queued = false; DestroyNow(o); }
            }
            if (pendingScene is int scene)
            {
                pendingScene = null;
                foreach (var g in roots.ToArray()) DestroyNow(g);
                SceneLoader?.Invoke(scene);
            }
        }

        internal static void RequestScene(int index)
        {
            if (SceneLoader is null) Debug.Log("Scene " + index + " is not built here; LoadScene skipped.");
            else pendingScene = index;
        }

        internal static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            switch (o)
            {
                case GameObject g:
                    bool wasActive = g.activeInHierarchy;
                    g.dying = true;
                    if (wasActive) Refresh(g);
                    CallOnDestroy(g);
                    if (g.tr.parentT is not null) RemoveRef(g.tr.parentT.children, g.tr); else RemoveRef(roots, g);
                    Mark(g);
                    break;
                case Transform t:
                    Debug.LogError("Can't destroy Transform component of '" + t.name + "'.");
                    break;
                case Component c:
                    c.removing = true;
                    if (c is MonoBehaviour b)
                    {
                        StopRoutines(b, null);
                        Sync(b);
                        if (b.awoken) Call(b, "OnDestroy");
                    }
                    c.destroyed = true;
                    RemoveRef(c.go.comps, c);
                    break;
                default:
                    o.destroyed = true;
                    break;
            }
        }

        static void CallOnDestroy(GameObject g)
        {
            foreach (var b in g.comps.OfType<MonoBehaviour>().ToArray()) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
            foreach (var ch in g.tr.children.ToArray()) if (!ch.go.destroyed) CallOnDestroy(ch.go);
        }

        static void Mark(GameObject g)
        {
            g.destroyed = true;
            foreach (var c in g.comps) c.destroyed = true;
            foreach (var ch in g.tr.children) Mark(ch.go);
        }

        // ---- queries ----
        internal static void RemoveRef<T>(List<T> list, T item) where T : class
        {
            int i = list.FindIndex(x => ReferenceEquals(x, item));
            if (i >= 0) list.RemoveAt(i);
        }

        internal static List<GameObject> Collect(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (var ch in g.tr.children) Collect(ch.go, into);
            return into;
        }

        internal static List<GameObject> AllObjects()
        {
            var list = new List<GameObject>();
            foreach (var r in roots) Collect(r, list);
            return list;
        }

        internal static List<Object> FindAll(Type t)
        {
            var found = new List<Object>();
            foreach (var g in AllObjects().Where(x => x.activeInHierarchy))
            {
                if (t.IsInstanceOfType(g)) found.Add(g);
                found.AddRange(g.comps.Where(c => !c.destroyed && t.IsInstanceOfType(c)));
            }
            return found;
        }

        // ---- scene completion with blank objects ----
        /// <summary>Fills every unwired serialized GameObject/Component reference under root with a blank child object.</summary>
        public static void Complete(GameObject root)
        {
            var made = new List<GameObject>();
            foreach (var g in Collect(root, new List<GameObject>()))
                foreach (var c in g.comps.ToArray()) if (!c.destroyed) Fill(c, made);
            foreach (var g in made) g.SetActive(true);
        }

        static bool Creatable(Type t) =>
            t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.ContainsGenericParameters
                && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));

        static FieldInfo[] RefFields(Type type)
        {
            if (refFields.TryGetValue(type, out var r)) return r;
            var list = new List<FieldInfo>();
            for (var t = type; t is not null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false))
                        && (Creatable(f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType) || Holder(f.FieldType))) list.Add(f);
            return refFields[type] = list.ToArray();
        }

        // A [Serializable] class of the game that holds scene references (a panel's parts): Unity's serializer never
        // leaves such a field null, and its references are wired in the scene like the component's own.
        static bool Holder(Type t) =>
            t.IsClass && !t.IsArray && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t)
            && t.Assembly == typeof(EngineLoop).Assembly && t.Namespace is null && t.GetConstructor(Type.EmptyTypes) is not null
            && RefFields(t).Any(f => !Holder(f.FieldType));

        static bool Missing(object v) => v is null || (v is Object o && !o);

        static void Fill(Component c, List<GameObject> made) { Completing?.Invoke(c); Fill(c, c.go, "", made); }

        static void Fill(object c, GameObject owner, string prefix, List<GameObject> made)
        {
            foreach (var f in RefFields(c.GetType()))
            {
                if (Holder(f.FieldType))
                {
                    if (f.GetValue(c) is null) f.SetValue(c, Activator.CreateInstance(f.FieldType));
                    Fill(f.GetValue(c), owner, prefix + f.Name + ".", made);
                }
                else if (!f.FieldType.IsArray)
                {
                    if (Missing(f.GetValue(c)) && Blank(owner, f.FieldType, prefix + f.Name, made) is object v) f.SetValue(c, v);
                }
                else if (f.GetValue(c) is Array a)
                    for (int i = 0; i < a.Length; i++)
                        if (Missing(a.GetValue(i)) && Blank(owner, f.FieldType.GetElementType(), prefix + f.Name + i, made) is object v) a.SetValue(v, i);
            }
        }

        internal static GameObject BlankChild(GameObject owner, string name, bool active)
        {
            var g = new GameObject(name, false) { activeFlag = active, blank = true, blankLevel = owner.blankLevel + 1 };
            g.tr.parentT = owner.tr;
            owner.tr.children.Add(g.tr);
            if (active && g.activeInHierarchy) Refresh(g);
            return g;
        }

        static object Blank(GameObject owner, Type t, string name, List<GameObject> made)
        {
            if (t != typeof(GameObject) && t != typeof(Transform))
                for (var x = owner.tr; x is not null; x = x.parentT)
                    if (x.go.comps.FirstOrDefault(k => !k.destroyed && k.GetType() == t) is Component same) return same;
            if (Singleton(t) is Component one) return one;
            if (owner.blankLevel >= MaxBlankDepth) return null;
            var g = BlankChild(owner, name, false);
            made.Add(g);
            if (t == typeof(GameObject)) return g;
            try { return AddFilled(g, t, made); }
            catch (Exception) { return null; }
        }

        // A screen that keeps a static instance of itself is in the scene once: a reference to its type is that one.
        // (NGUI's "current" statics, e.g. UIButton.current, name the widget at work, not a single one.)
        static Component Singleton(Type t)
        {
            if (!t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)
                .Any(f => f.FieldType == t && f.Name.IndexOf("inst", StringComparison.OrdinalIgnoreCase) >= 0)) return null;
            return AllObjects().Where(g => !g.blank).SelectMany(g => g.comps).FirstOrDefault(k => !k.destroyed && k.GetType() == t);
        }

        static Component AddFilled(GameObject g, Type t, List<GameObject> made)
        {
            int first = g.comps.Count;
            var c = AddRaw(g, t);
            foreach (var k in g.comps.Skip(first).ToArray()) Fill(k, made);
            return c;
        }

        // A blank object stands for a scene/prefab part: it answers a missing concrete component by adding it.
        internal static Component AnswerBlank(GameObject g, Type t)
        {
            if (g is null || !g.blank || t == typeof(GameObject) || !Creatable(t)) return null;
            if (g.Find(t) is Component existing) return existing;
            var made = new List<GameObject>();
            int first = g.comps.Count;
            var c = AddFilled(g, t, made);
            foreach (var m in made) m.SetActive(true);
            foreach (var b in g.comps.Skip(first).OfType<MonoBehaviour>().ToArray()) Sync(b);
            return c;
        }
    }
}
