// Stand-in of the Unity engine: the frame loop, scenes, coroutines, invokes and the host's handle on them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 0.05f;
        internal class Call { public MonoBehaviour owner; public string method; public float at, rate; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Call> invokes = new List<Call>();
        static readonly List<KeyValuePair<float, Action>> afters = new List<KeyValuePair<float, Action>>();
        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static HashSet<KeyCode> keysNext = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();
        internal static string pending;
        internal static AsyncOperation loading;
        static bool building;

        public static IEnumerable<GameObject> Objects => objects.Where(g => !g.transform.root.gameObject.prefab).ToList();
        public static string LoadedScene { get; private set; }
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;
        public static void PressKey(KeyCode key) => keysNext.Add(key);
        public static void After(float seconds, Action action) =>
            afters.Add(new KeyValuePair<float, Action>(Time.time + Math.Max(seconds, FrameTime / 2), action));

        public static void MakePrefab(GameObject go)
        {
            go.transform.SetParent(null, false);
            go.prefab = true;
        }

        public static void RunFor(float seconds)
        {
            for (var n = Frames(seconds); n > 0; n--) Frame();
        }
        public static int Frames(float seconds) => (int)Math.Round(seconds / FrameTime);

        public static void ApplicationPause(bool paused)
        {
            foreach (var b in Live()) Send(b, "OnApplicationPause", paused);
        }

        public static void Frame()
        {
            Time.frameCount++;
            keys = keysNext;
            keysNext = new HashSet<KeyCode>();
            var live = Live();
            foreach (var b in live)
                if (!b.started && Alive(b))
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator e) Run((MonoBehaviour)b, e);
                }
            foreach (var b in live) if (b.started && Alive(b)) Send(b, "Update");

            foreach (var c in routines.ToArray())
            {
                if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy)) c.done = true;
                if (!c.done && Ready(c)) Step(c);
            }
            routines.RemoveAll(c => c.done);

            foreach (var i in invokes.ToArray())
                if (!i.owner) invokes.Remove(i);
                else if (Time.time >= i.at - 1e-4f)
                {
                    if (i.rate > 0) i.at += i.rate; else invokes.Remove(i);
                    Send(i.owner, i.method);
                }

            foreach (var a in afters.ToArray())
                if (Time.time >= a.Key - 1e-4f)
                {
                    afters.Remove(a);
                    try { a.Value(); }
                    catch (Exception e) { Debug.LogException(e); }
                }

            foreach (var o in doomed.ToArray()) Kill(o);
            doomed.Clear();
            if (pending != null) Load();
        }

        static List<Behaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.awake).ToList();
        static bool Alive(Behaviour b) => b.enabled && !b.destroyed && b.gameObject.activeInHierarchy;

        static void Load()
        {
            var name = pending;
            pending = null;
            foreach (var g in objects.ToArray())
                if (g.transform.p == null && !g.kept && !g.prefab) Kill(g);
            LoadedScene = name;
            building = true;
            scenes[name]();
            building = false;
            foreach (var g in objects.ToArray()) if (g.transform.p == null) Wake(g, false);
            if (loading != null) loading.isDone = true;
            loading = null;
        }

        public static void Reset()
        {
            foreach (var g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear(); doomed.Clear(); routines.Clear(); invokes.Clear(); afters.Clear(); keys.Clear(); keysNext.Clear();
            pending = null; loading = null; LoadedScene = null; QuitRequested = false;
            Time.frameCount = 0;
            Social.Active = new Local();
            Application.log = null;
        }

        internal static void Kill(Object o)
        {
            if (o is null || o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var t in g.transform.children.ToArray()) Kill(t.gameObject);
                foreach (var c in g.components.ToArray()) Kill(c);
                g.transform.SetParent(null, false);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c.awake) Send(c, "OnDestroy");
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        // Awake (and OnEnable) of what is active; again: OnEnable of what was awake already
        internal static void Wake(GameObject g, bool again) => Walk(g, c => Wake(c, again));
        internal static void Wake(Component c, bool again)
        {
            if (building) return;
            if (!c.awake) { c.awake = true; Send(c, "Awake"); }
            else if (!again) return;
            if (c is Behaviour b && b.enabled) Send(c, "OnEnable");
        }
        internal static void Walk(GameObject g, Action<Component> f)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToArray()) f(c);
            foreach (var t in g.transform.children.ToArray()) Walk(t.gameObject, f);
        }

        internal static object Send(Component c, string name, object arg = null)
        {
            var key = (c.GetType(), name);
            if (!methods.TryGetValue(key, out var m))
            {
                for (var t = key.Item1; m == null && t != null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length < 2);
                methods[key] = m;
            }
            if (m == null) return null;
            try { return m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        internal static Coroutine Run(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine { e = e, owner = owner };
            routines.Add(c);
            Step(c);
            return c;
        }
        static void Step(Coroutine c)
        {
            try { c.done = !c.e.MoveNext(); }
            catch (Exception x) { c.done = true; Debug.LogException(x); }
            if (c.done) return;
            c.wait = c.e.Current;
            c.frame = Time.frameCount;
            if (c.wait is WaitForSeconds w) c.until = Time.time + w.seconds;
        }
        static bool Ready(Coroutine c) =>
            c.wait is WaitForSeconds ? Time.time >= c.until - 1e-4f
            : c.wait is Coroutine n ? n.done
            : c.wait is AsyncOperation a ? a.isDone
            : Time.frameCount > c.frame;

        internal static Object Clone(Object o, Vector3? position)
        {
            var src = (o as Component)?.gameObject ?? (GameObject)o;
            var map = new Dictionary<Object, Object>();
            var copy = Copy(src, map);
            foreach (var c in map.Values.OfType<Component>().Where(c => !(c is Transform)))
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        var v = f.GetValue(c);
                        if (v is Object u && map.TryGetValue(u, out var n)) f.SetValue(c, n);
                        else if (v is Object[] arr && arr.Any(x => x is object && map.ContainsKey(x)))
                        {
                            var a = (Object[])arr.Clone();
                            for (var i = 0; i < a.Length; i++) if (a[i] is object && map.TryGetValue(a[i], out var m)) a[i] = m;
                            f.SetValue(c, a);
                        }
                    }
            copy.name = src.name + "(Clone)";
            if (position != null) copy.transform.position = position.Value;
            Wake(copy, false);
            return map[o];
        }
        static GameObject Copy(GameObject g, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(g.name) { tag = g.tag, layer = g.layer, active = g.active };
            map[g] = copy;
            map[g.transform] = copy.transform;
            copy.transform.localPosition = g.transform.localPosition;
            copy.transform.localScale = g.transform.localScale;
            copy.transform.localRotation = g.transform.localRotation;
            foreach (var c in g.components.Where(c => !(c is Transform)))
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        f.SetValue(n, f.GetValue(c));
                copy.Attach(n);
                map[c] = n;
            }
            foreach (var t in g.transform.children) Copy(t.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }
    }

    public static class Time
    {
        public static int frameCount { get; internal set; }
        /// <summary>
        /// Advances only when a frame is run, by a fixed 0.05 s per frame; Unity's time follows the
        /// real clock.
        /// </summary>
        public static float time => frameCount * Engine.FrameTime;
        /// <summary>
        /// Fixed at the frame step here, while Unity measures the real length of the last frame.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
    }

    public enum KeyCode { None = 0, Escape = 27 }

    public static class Input
    {
        /// <summary>
        /// True only in the frame after Engine.PressKey queued the key, with no device read; Unity
        /// reports a physical key released that frame.
        /// </summary>
        public static bool GetKeyUp(KeyCode key) => Engine.keys.Contains(key);
    }

    public class YieldInstruction { }

    public class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator e;
        internal MonoBehaviour owner;
        internal bool done;
        internal object wait;
        internal float until;
        internal int frame;
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }
}
