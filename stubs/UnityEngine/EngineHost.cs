// Stand-in for the Unity player loop (the host side of the engine). The host registers scene
// builders and calls Frame once per frame; Frame runs Start, fixed steps (FixedUpdate + physics),
// Update, Invoke timers, coroutines, animation, LateUpdate, OnGUI and a pending level load.
// Messages are found by name on the script's type or its base types (any visibility, most derived
// first) and exceptions they throw are printed so the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal interface ITick { void Tick(float dt); }
        internal class Invocation { public MonoBehaviour owner; public string method; public double at; }
        internal class Msg { public MethodInfo m; public Type p; public int n; }
        class Scene { public int index; public string name; public Action build; }

        public static bool quitRequested;
        static readonly List<Scene> scenes = new List<Scene>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<Camera> cameras = new List<Camera>();
        internal static readonly List<Component> tickers = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Behaviour> pending = new List<Behaviour>();
        static readonly List<GameObject> scenePrefabs = new List<GameObject>();
        static readonly Dictionary<(Type, string), Msg[]> cache = new Dictionary<(Type, string), Msg[]>();
        static bool building, inFrame;
        static Scene nextScene;
        static double fixedAcc;

        public static void RegisterScene(int index, string name, Action build)
        {
            scenes.RemoveAll(s => s.index == index);
            scenes.Add(new Scene { index = index, name = name, build = build });
        }

        public static IEnumerable<GameObject> SceneObjects { get { return objects.Where(g => !g.destroyed).ToArray(); } }

        // Prefabs made while a scene is built belong to that scene and go with it at the next load.
        public static void MakePrefab(GameObject go)
        {
            if (building) scenePrefabs.Add(go);
            MarkPrefab(go);
        }
        static void MarkPrefab(GameObject g)
        {
            g.inPrefab = true;
            objects.Remove(g);
            foreach (Transform k in g.transform.kids) MarkPrefab(k.gameObject);
        }

        public static void Frame(float realSeconds)
        {
            inFrame = true;
            try {
                Input.BeginFrame();
                Time.Advance(realSeconds);
                Each(null);
                fixedAcc += Time.deltaTime;
                Time.inFixed = true;
                while (fixedAcc >= Time.fixedDeltaTime - 1e-6) {
                    fixedAcc -= Time.fixedDeltaTime;
                    Each("FixedUpdate");
                    Physics.Step(Time.fixedDeltaTime);
                }
                Time.inFixed = false;
                Each("Update");
                foreach (Invocation i in invokes.ToArray()) {
                    if (i.at > Time.now || !invokes.Remove(i) || i.owner.destroyed) continue;
                    if (!Call(i.owner, i.method)) Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
                foreach (Coroutine c in coroutines.ToArray()) {
                    if (c.done) continue;
                    if (!Live(c.owner)) { c.done = true; continue; }
                    if (c.waitOn != null ? !c.waitOn.done : Time.frameCount < c.readyFrame || Time.now < c.until) continue;
                    Step(c);
                }
                foreach (Component t in tickers.ToArray()) if (Live(t) && ((Behaviour)t).en) ((ITick)t).Tick(Time.deltaTime);
                Each("LateUpdate");
                // Unity calls OnGUI several times a frame, once for each GUI event such as layout
                // and repaint. This stub calls it once per frame, with no event behind the call.
                Each("OnGUI");
                Input.EndFrame();
                Cleanup();
            } finally {
                inFrame = false;
                Time.inFixed = false;
            }
            if (nextScene != null) { Scene s = nextScene; nextScene = null; Load(s); }
        }

        // name null: only the pending Start calls; otherwise Start (if still pending) then the message.
        static void Each(string name)
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) {
                if (!b.awakened || !b.en || !Live(b)) continue;
                if (!b.started) {
                    b.started = true;
                    Call(b, "Start");
                    if (!b.en || !Live(b)) continue;
                }
                if (name != null) Call(b, name);
            }
        }

        static void Cleanup()
        {
            behaviours.RemoveAll(b => b.destroyed);
            colliders.RemoveAll(c => c.destroyed);
            bodies.RemoveAll(c => c.destroyed);
            cameras.RemoveAll(c => c.destroyed);
            tickers.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static bool Live(Component c) { return !c.destroyed && !c.go.destroyed && !c.go.inPrefab && c.go.activeInHierarchy; }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b) behaviours.Add(b);
            else if (c is Collider col) colliders.Add(col);
            else if (c is Rigidbody r) bodies.Add(r);
            else if (c is Camera cam) cameras.Add(cam);
            if (c is ITick) tickers.Add(c);
        }

        // ---- messages ----
        internal static Msg[] Methods(Type type, string name)
        {
            Msg[] r;
            if (cache.TryGetValue((type, name), out r)) return r;
            var l = new List<Msg>();
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length <= 1) l.Add(new Msg { m = m, n = ps.Length, p = ps.Length == 1 ? ps[0].ParameterType : null });
                }
            return cache[(type, name)] = l.ToArray();
        }

        internal static bool Call(MonoBehaviour b, string name, object arg = null, bool hasArg = false)
        {
            Msg pick = null;
            Msg[] ms = Methods(b.GetType(), name);
            foreach (Msg x in ms) if (hasArg ? x.n == 1 && x.p.IsInstanceOfType(arg) : x.n == 0) { pick = x; break; }
            if (pick == null) foreach (Msg x in ms) if (x.n == 0 || !x.p.IsValueType) { pick = x; break; }
            if (pick == null) return false;
            object[] args = pick.n == 0 ? null : new[] { hasArg && pick.p.IsInstanceOfType(arg) ? arg : null };
            try {
                object r = pick.m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (r is IEnumerator e) StartCoroutine(b, e, null);
            } catch (Exception e) {
                Debug.LogException(e);
            }
            return true;
        }

        internal static void SendMessage(GameObject g, string name, object value, SendMessageOptions options)
        {
            bool any = false;
            if (!g.destroyed && !g.inPrefab && g.activeInHierarchy)
                foreach (Component c in g.comps.ToArray())
                    if (c is MonoBehaviour b && !b.destroyed) any |= Call(b, name, value, value != null);
            if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
        }

        // Physics messages reach the scripts of an active object even when they are disabled, as in Unity.
        internal static void Notify(GameObject g, string name, object arg)
        {
            if (g.destroyed || g.inPrefab || !g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b && b.awakened && !b.destroyed) Call(b, name, arg, true);
        }

        // ---- activation ----
        internal static void Wake(Behaviour b)
        {
            if (!Live(b)) return;
            if (building) { if (!b.queued) { b.queued = true; pending.Add(b); } return; }
            if (!b.awakened) { b.awakened = true; if (b is MonoBehaviour a) Call(a, "Awake"); else b.OnWake(); }
            if (b is MonoBehaviour m && m.en && !m.onEnabled && Live(m)) { m.onEnabled = true; Call(m, "OnEnable"); }
        }

        internal static void WakeTree(GameObject g)
        {
            if (g.destroyed || g.inPrefab || !g.activeInHierarchy) return;
            foreach (Component c in g.comps.ToArray()) if (c is Behaviour b) Wake(b);
            foreach (Transform k in g.transform.kids.ToArray()) WakeTree(k.gameObject);
        }

        static void SleepTree(GameObject g)
        {
            foreach (Component c in g.comps.ToArray())
                if (c is MonoBehaviour b) {
                    StopCoroutines(b, x => true);
                    if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                }
            foreach (Transform k in g.transform.kids.ToArray()) if (k.gameObject.active) SleepTree(k.gameObject);
        }

        internal static void SetActive(GameObject g, bool v)
        {
            if (g.active == v) return;
            if (v) { g.active = true; WakeTree(g); return; }
            bool was = !g.destroyed && !g.inPrefab && g.activeInHierarchy;
            g.active = false;
            if (was) SleepTree(g);
        }

        internal static void Reparented(GameObject g, bool wasActive)
        {
            if (g.destroyed || g.inPrefab || wasActive == g.activeInHierarchy) return;
            if (wasActive) SleepTree(g); else WakeTree(g);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.en && b.awakened && !b.onEnabled && Live(b)) { b.onEnabled = true; Call(b, "OnEnable"); }
            else if (!b.en && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator e, string method)
        {
            if (e == null) return null;
            if (!Live(b)) {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + b.go.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = b, routine = e, method = method };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try { more = c.routine.MoveNext(); } catch (Exception ex) { Debug.LogException(ex); more = false; }
            if (c.done) return;
            if (!more) { c.done = true; return; }
            object y = c.routine.Current;
            c.readyFrame = Time.frameCount + 1; c.until = 0; c.waitOn = null;
            if (y is WaitForSeconds w) c.until = Time.now + w.seconds;
            else if (y is Coroutine co) c.waitOn = co;
            else if (y is IEnumerator ie) c.waitOn = StartCoroutine(c.owner, ie, null);
        }

        internal static void StopCoroutines(MonoBehaviour b, Predicate<Coroutine> which)
        {
            foreach (Coroutine c in coroutines) if (ReferenceEquals(c.owner, b) && which(c)) c.done = true;
        }

        // ---- destruction ----
        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            foreach (Component c in g.comps.ToArray()) KillComponent(c);
            g.destroyed = true;
            objects.Remove(g);
            foreach (Transform k in g.transform.kids.ToArray()) Kill(k.gameObject);
        }

        static void KillComponent(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b) {
                StopCoroutines(b, x => true);
                if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
                if (b.awakened) Call(b, "OnDestroy");
            }
            c.destroyed = true;
        }

        // ---- levels and quitting ----
        internal static void RequestLoad(int index, string name)
        {
            Scene s = scenes.Find(x => name == null ? x.index == index : x.name == name);
            if (s == null) Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded because it has not been added to the build settings.");
            else if (inFrame) nextScene = s;
            else Load(s);
        }

        static void Load(Scene s)
        {
            foreach (GameObject g in objects.ToArray()) Kill(g);
            foreach (GameObject g in scenePrefabs) Kill(g);
            scenePrefabs.Clear();
            coroutines.Clear(); invokes.Clear(); pending.Clear(); Physics.contacts.Clear();
            Cleanup();
            Application.loadedLevel = s.index;
            Application.loadedLevelName = s.name;
            Time.levelStart = Time.now;
            building = true;
            try { s.build(); } catch (Exception e) { Debug.LogException(e); } finally { building = false; }
            Behaviour[] woken = pending.ToArray();
            pending.Clear();
            foreach (Behaviour b in woken) { b.queued = false; Wake(b); }
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour b in behaviours.ToArray()) if (b.awakened && Live(b)) Call(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            quitRequested = true;
        }
    }
}
