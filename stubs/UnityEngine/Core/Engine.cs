// Stand-in driver for the Unity player loop (Unity engine, not available here): frames, messages, coroutines,
// invokes, destroys, input injection. Host and tests drive it; scripts never see it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour mb, string name, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        internal static readonly List<(Object obj, float time)> destroyQueue = new List<(Object, float)>();
        internal static readonly List<(int code, bool down)> inputEvents = new List<(int, bool)>();
        internal static bool loading;
        static float fixedAccum;

        // every live scene object, in creation order (for the host's named lookups and screen listing)
        public static IEnumerable<GameObject> Objects => objects.Where(o => !o.destroyed && !o.prefab).ToArray();
        public static event Action OnReset;
        public static event Action Tweens;
        public static Vector3 MousePosition { get; set; }
        public static Vector2 MouseDelta { get; set; }
        public static void KeyDown(KeyCode key) => inputEvents.Add(((int)key, true));
        public static void KeyUp(KeyCode key) => inputEvents.Add(((int)key, false));
        public static void MouseDown(int button) => KeyDown(KeyCode.Mouse0 + button);
        public static void MouseUp(int button) => KeyUp(KeyCode.Mouse0 + button);
        static float scroll; static string typed = "";
        public static void Scroll(float amount) => scroll += amount;
        public static void InputString(string s) => typed += s;
        // an input axis of the project's settings: the keys that push it up and down
        public static void SetAxis(string name, KeyCode[] positive, KeyCode[] negative) => Input.axes[name] = (positive, negative);

        // a prefab: an object kept out of the scene (never active, never found); its clones live
        public static GameObject Prefab(GameObject go) { go.prefab = true; return go; }

        public static void Run(float seconds) { for (int i = (int)Math.Round(seconds * 60); i > 0; i--) Step(); }

        public static void Step()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/60 of a second of unscaled time, unlike Unity, which
            // measures each frame's real duration.
            Time.unscaledDeltaTime = 1f / 60f;
            Time.deltaTime = Time.unscaledDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime; Time.unscaledTime += Time.unscaledDeltaTime;
            Input.NewFrame(inputEvents, MouseDelta, scroll, typed);
            MouseDelta = default; scroll = 0; typed = "";

            fixedAccum += Time.deltaTime;
            while (fixedAccum >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedAccum -= Time.fixedDeltaTime;
                Time.inFixed = true;
                RunStarts();
                Broadcast("FixedUpdate");
                foreach (var c in Live()) if (c is Rigidbody rb) rb.Simulate();
                Physics.Triggers();
                Time.inFixed = false;
            }
            RunStarts();
            Broadcast("Update");
            foreach (var co in coroutines.ToArray()) if (!co.done && !co.endOfFrame && Ready(co)) Advance(co);
            foreach (var iv in invokes.ToArray())
                if (iv.time <= Time.time) { invokes.Remove(iv); if (!Object.IsNull(iv.mb)) Send(iv.mb, iv.name); }
            foreach (var c in Live()) if (c is Behaviour b && b.enabledField) Call(b.Tick);
            Broadcast("LateUpdate");
            Call(() => Tweens?.Invoke());
            foreach (var co in coroutines.ToArray()) if (!co.done && co.endOfFrame) Advance(co);
            coroutines.RemoveAll(c => c.done);
            foreach (var d in destroyQueue.ToArray()) if (d.time <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
            SceneManager.LoadPending();
        }

        static IEnumerable<Component> Live()
        {
            foreach (var go in objects.ToArray())
                foreach (var c in go.components.ToArray())
                    if (!c.destroyed && c.onEnabled && go.activeInHierarchy) yield return c;
        }
        static void RunStarts()
        {
            var dying = new HashSet<Object>(destroyQueue.Where(d => d.time <= Time.time).Select(d => d.obj));
            bool Dying(Component c) { if (dying.Contains(c)) return true; for (var t = c.transform; t != null; t = t.parentT) if (dying.Contains(t.gameObject)) return true; return false; }
            foreach (var c in Live())
                if (c is MonoBehaviour mb && !mb.started && mb.onEnabled && mb.go.activeInHierarchy && (dying.Count == 0 || !Dying(mb))) { mb.started = true; Send(mb, "Start"); }
        }
        static void Broadcast(string msg)
        {
            foreach (var c in Live())
                if (c is MonoBehaviour mb && mb.started && mb.onEnabled && !mb.destroyed && mb.go.activeInHierarchy) Send(mb, msg);
        }

        internal static void Enable(Component c)
        {
            if (loading || c.destroyed) return;
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (!c.onEnabled && !c.destroyed && (!(c is Behaviour b) || b.enabledField) && c.go.activeInHierarchy)
            {
                c.onEnabled = true; Send(c, "OnEnable");
            }
        }
        internal static void Disable(Component c, bool stopCoroutines)
        {
            if (c.onEnabled) { c.onEnabled = false; Send(c, "OnDisable"); }
            if (stopCoroutines) foreach (var co in coroutines) if (co.owner == (object)c) co.done = true;
        }

        internal static void DestroyNow(Object obj)
        {
            if (Object.IsNull(obj)) return;
            if (obj is GameObject g)
            {
                if (g.activeInHierarchy) GameObject.Deactivate(g);
                foreach (var ch in g.transform.children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in g.components.ToArray()) DestroyComponent(c);
                g.transform.parentT?.children.Remove(g.transform);
                g.destroyed = true;
                objects.Remove(g);
            }
            else if (obj is Component c)
            {
                if (c is Transform) Console.WriteLine("[error] Destroying the transform component is not permitted.");
                else DestroyComponent(c);
            }
            else obj.destroyed = true;
        }
        static void DestroyComponent(Component c)
        {
            Disable(c, true);
            if (c.awoken) Send(c, "OnDestroy");
            c.destroyed = true;
            if (!(c is Transform)) c.go.components.Remove(c);
            invokes.RemoveAll(i => i.mb == (object)c);
        }

        // message lookup: the most-derived declaration of that name (private too); parameter optional
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var m)) return m;
            for (var t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
            return methods[(type, name)] = m;
        }
        internal static void Send(Component c, string msg, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            var m = Find(c.GetType(), msg);
            if (m == null) return;
            // The return value is dropped, so a message declared as IEnumerator, such as a
            // coroutine Start, never runs its body here, unlike Unity, which starts it as a
            // coroutine.
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (ArgumentException e) { LogException(e); }
        }
        public static void Call(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
            catch (Exception e) { LogException(e); }
        }
        internal static void LogException(Exception e)
        {
            var m = new System.Diagnostics.StackTrace(e).GetFrame(0)?.GetMethod();
            Console.WriteLine($"[error] {e.GetType().Name}: {e.Message}" + (m != null ? $" (at {m.DeclaringType?.Name}.{m.Name})" : ""));
        }

        // coroutines
        internal static void Advance(Coroutine co)
        {
            co.endOfFrame = false; co.child = null; co.custom = null; co.until = co.untilReal = 0; co.frame = Time.frameCount;
            bool more;
            try { more = co.e.MoveNext(); }
            catch (Exception e) { LogException(e); more = false; }
            if (!more) { co.done = true; return; }
            switch (co.e.Current)
            {
                case WaitForSeconds w: co.until = Time.time + w.seconds; break;
                case WaitForSecondsRealtime w: co.untilReal = Time.unscaledTime + w.seconds; break;
                case WaitForEndOfFrame _: co.endOfFrame = true; break;
                case Coroutine c: co.child = c; break;
                case CustomYieldInstruction c: co.custom = c; break;
                case System.Collections.IEnumerator ie: co.child = co.owner.StartCoroutine(ie); break;
            }
        }
        static bool Ready(Coroutine co)
        {
            if (co.frame >= Time.frameCount) return false;
            if (co.child != null) return co.child.done;
            if (co.custom != null) { try { return !co.custom.keepWaiting; } catch (Exception e) { LogException(e); co.done = true; return false; } }
            return Time.time >= co.until && Time.unscaledTime >= co.untilReal;
        }

        public static void Reset()
        {
            foreach (var go in objects.ToArray()) if (!go.destroyed && go.transform.parentT == null) Call(() => DestroyNow(go));
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); inputEvents.Clear();
            Input.NewFrame(inputEvents, default, 0, ""); Input.Clear();
            MouseDelta = default; MousePosition = default; scroll = 0; typed = ""; loading = false; fixedAccum = 0;
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0; Time.timeScale = 1; Time.fixedDeltaTime = 0.02f;
            SceneManager.Clear();
            Physics.contacts.Clear();
            OnReset?.Invoke();
        }
    }

    public static class Time
    {
        internal static bool inFixed;
        static float dt;
        public static float deltaTime { get => inFixed ? fixedDeltaTime : dt; internal set => dt = value; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static float unscaledTime { get; internal set; }
        /// <summary>
        /// This follows the simulated frames, advancing 1/60 second per Step, unlike Unity, where
        /// it reads the real clock.
        /// </summary>
        public static float realtimeSinceStartup => unscaledTime;
        public static float timeScale { get; set; } = 1;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float fixedUnscaledDeltaTime => fixedDeltaTime;
        public static int frameCount { get; internal set; }
    }
}
