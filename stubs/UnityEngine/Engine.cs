// Stand-in for the Unity engine (not Unity): the player loop that Unity runs, the scene list,
// time and input. Engine, Input.Press and Input.SetAxis are the stand-in's own hooks for the host
// (example/ and tests/).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invocation { public MonoBehaviour target; public string method; public double time; public float repeat; }
        internal class Routine { public MonoBehaviour owner; public IEnumerator body; public double at; public int frame; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly List<Routine> routines = new List<Routine>();
        static readonly HashSet<(Collider trigger, Collider other)> touches = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        internal static double now;
        internal static int frame;
        internal static AsyncOperation pendingLoad;
        const double Margin = 1e-6;

        /// <summary>
        /// Destroys the scene, runs build with Awake and OnEnable held back, then sends them to every
        /// active component in creation order.
        /// </summary>
        public static void Load(Action build)
        {
            foreach (var g in objects.Where(g => g.transform.parent == null).ToArray()) g.Remove();
            invokes.Clear();
            routines.Clear();
            touches.Clear();
            loading = true;
            try { build(); } finally { loading = false; }
            foreach (var c in components.ToArray())
                if (!c.destroyed && c.gameObject.activeInHierarchy) Wake(c);
        }

        /// <summary>Runs frames of 0.02 s for that many seconds of game time.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / 0.02f); i > 0; i--) Frame(0.02f);
        }

        public static void Frame(float dt)
        {
            now += dt;
            frame++;
            Time.time = (float)now;
            Time.deltaTime = dt;
            Input.NextFrame();
            pendingLoad?.Step();
            foreach (var b in All<MonoBehaviour>())
                if (!b.started && b.isActiveAndEnabled) { b.started = true; Send(b, "Start"); }
            foreach (var b in All<MonoBehaviour>())
                if (b.started && b.isActiveAndEnabled) Send(b, "Update");
            RunInvokes();
            foreach (var r in routines.ToArray())
                if (routines.Contains(r) && r.frame < frame && now + Margin >= r.at) Step(r);
            foreach (var a in All<AI.NavMeshAgent>()) a.Move(dt);
            foreach (var a in All<Animator>()) if (a.isActiveAndEnabled) a.Advance(dt);
            Triggers();
        }

        static T[] All<T>() => components.OfType<T>().ToArray();

        static void RunInvokes()
        {
            while (true)
            {
                var next = invokes.Where(i => i.time <= now + Margin).OrderBy(i => i.time).FirstOrDefault();
                if (next == null) return;
                if (next.repeat > 0) next.time += next.repeat; else invokes.Remove(next);
                Send(next.target, next.method);
            }
        }

        internal static void Step(Routine r)
        {
            bool more;
            try { more = r.body.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); more = false; }
            if (!more) { routines.Remove(r); return; }
            r.frame = frame;
            r.at = r.body.Current is WaitForSeconds w ? now + w.seconds : 0;
        }

        /// <summary>
        /// A trigger sphere touches each enabled solid collider of another active object within the
        /// two radii; a touch that ends by distance sends OnTriggerExit, one whose collider or object
        /// was turned off is dropped silently.
        /// </summary>
        static void Triggers()
        {
            bool Live(Collider c) => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy;
            bool Near(Collider a, Collider b) => Vector3.Distance(a.transform.position, b.transform.position) <= a.reach + b.reach;
            foreach (var (trigger, other) in touches.ToArray())
            {
                if (!Live(trigger) || !Live(other)) touches.Remove((trigger, other));
                else if (!Near(trigger, other))
                {
                    touches.Remove((trigger, other));
                    trigger.gameObject.SendMessage("OnTriggerExit", other);
                }
            }
            var colliders = components.OfType<Collider>().Where(Live).ToArray();
            foreach (var trigger in colliders.Where(c => c.isTrigger && c is SphereCollider))
                foreach (var other in colliders.Where(c => !c.isTrigger && c.gameObject != trigger.gameObject))
                    if (Live(trigger) && Live(other) && Near(trigger, other) && touches.Add((trigger, other)))
                        trigger.gameObject.SendMessage("OnTriggerEnter", other);
        }

        /// <summary>Awake once, then OnEnable if it is an enabled behaviour.</summary>
        internal static void Wake(Component c)
        {
            if (!c.awoken) { c.awoken = true; Send(c, "Awake"); }
            if (c is Behaviour b && b.isActiveAndEnabled) Send(b, "OnEnable");
        }

        /// <summary>Calls a script's message by name; an exception is printed and the game goes on.</summary>
        internal static void Send(Component c, string name, object arg = null)
        {
            var m = Method(c.GetType(), name);
            if (m == null || c.destroyed) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var m))
                methods[(type, name)] = m = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1 && x.DeclaringType.Namespace != "UnityEngine");
            return m;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
    }

    public enum KeyCode { Escape, Space }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        /// <summary>The key is down during the next frame.</summary>
        public static void Press(KeyCode key) => pressed.Add(key);

        public static void SetAxis(string name, float value) => axes[name] = value;

        internal static void NextFrame()
        {
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
        }

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);

        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
    }

    /// <summary>Its progress rises over three frames; on the fourth the scene loads.</summary>
    public class AsyncOperation
    {
        internal int scene;
        public float progress;
        public bool isDone;

        internal void Step()
        {
            if (progress < 0.9f) { progress = Math.Min(progress + 0.3f, 0.9f); return; }
            Engine.pendingLoad = null;
            SceneManagement.SceneManager.LoadScene(scene);
            progress = 1;
            isDone = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The build list, a builder a scene; the host fills it.</summary>
        public static readonly List<Action> scenes = new List<Action>();

        public static void LoadScene(int sceneBuildIndex) => Engine.Load(scenes[sceneBuildIndex]);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) =>
            Engine.pendingLoad = new AsyncOperation { scene = sceneBuildIndex };
    }
}
