// The host: what the engine's player loop does, run frame by frame by the example and the tests. It is
// not part of Unity's API. A frame is Time.frameTime seconds: Start, FixedUpdate and the physics step,
// Update, agents and animators, Invoke, coroutines, LateUpdate, OnGUI, then deferred Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;

namespace UnityEngine
{
    public static class Host
    {
        private sealed class Pending
        {
            public MonoBehaviour owner;
            public string methodName;
            public double due;
        }

        private sealed class Waiting
        {
            public Coroutine coroutine;
            public double due;
            public int frame;
            public Coroutine after;
        }

        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        /// <summary>The components by their type, so that the searches by type stay quick.</summary>
        private static readonly Dictionary<Type, List<Component>> components = new Dictionary<Type, List<Component>>();
        private static readonly List<Pending> invokes = new List<Pending>();
        private static readonly List<Waiting> coroutines = new List<Waiting>();
        private static readonly List<(Object target, double due)> destroys = new List<(Object, double)>();
        private static readonly Dictionary<string, List<GameObject>> tags = new Dictionary<string, List<GameObject>>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static Vector2? click;
        private static Vector2? clickPending;
        internal static double now;

        /// <summary>Every clip played, by AudioSource.PlayOneShot and PlayClipAtPoint, in order.</summary>
        public static readonly List<AudioClip> Sounds = new List<AudioClip>();

        /// <summary>The scene that SceneManager.LoadScene last asked for.</summary>
        public static string LoadedScene { get; internal set; }

        /// <summary>Empties the scene and puts time, input, random numbers and records back to the start.</summary>
        public static void Reset()
        {
            objects.Clear();
            tags.Clear();
            behaviours.Clear();
            components.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroys.Clear();
            held.Clear();
            down.Clear();
            pressed.Clear();
            axes.Clear();
            click = clickPending = null;
            Sounds.Clear();
            LoadedScene = null;
            now = 0;
            Time.frameCount = 0;
            Time.deltaTime = Time.frameTime;
            Cursor.visible = true;
            Cursor.lockState = CursorLockMode.None;
            Random.InitState(0);
        }

        /// <summary>A new object kept out of the scene: its scripts never run, Instantiate brings clones in.</summary>
        public static GameObject Prefab(string name) => new GameObject(name, false);

        /// <summary>Holds a key down from the next frame (GetKeyDown is true in that frame only).</summary>
        public static void Press(KeyCode key)
        {
            held.Add(key);
            pressed.Add(key);
        }

        public static void Release(KeyCode key) => held.Remove(key);

        /// <summary>Sets an input axis ("Horizontal", "Mouse X", ...) until it is set again.</summary>
        public static void Axis(string name, float value) => axes[name] = value;

        /// <summary>Clicks the screen at (x, y), from the top left, in the next frame's OnGUI.</summary>
        public static void Click(float x, float y) => clickPending = new Vector2(x, y);

        public static void RunSeconds(float seconds) => Run((int)Math.Ceiling(seconds / Time.frameTime - 1e-4));

        public static void Run(int frames)
        {
            for (int i = 0; i < frames; i++)
                Frame();
        }

        private static void Frame()
        {
            now += Time.frameTime;
            Time.frameCount++;
            down.Clear();
            down.UnionWith(pressed);
            pressed.Clear();
            click = clickPending;
            clickPending = null;

            MonoBehaviour[] running = behaviours.ToArray();
            foreach (MonoBehaviour mb in running)
            {
                if (!mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                {
                    mb.started = true;
                    Message(mb, "Start", null);
                }
            }

            // Exactly one FixedUpdate and physics step run in each frame, with
            // Time.fixedDeltaTime, whatever Time.frameTime is; Unity runs as many fixed steps in a
            // frame as the elapsed time needs, which can be none or several.
            Time.deltaTime = Time.fixedDeltaTime;
            Each(running, "FixedUpdate");
            foreach (Rigidbody body in Live<Rigidbody>())
                body.Step(Time.fixedDeltaTime);
            Time.deltaTime = Time.frameTime;

            Each(running, "Update");
            foreach (NavMeshAgent agent in Live<NavMeshAgent>())
                agent.Step(Time.deltaTime);
            foreach (Animator animator in Live<Animator>())
                animator.Step(Time.deltaTime);

            foreach (Pending p in invokes.ToArray())
            {
                if (p.owner.destroyed)
                    invokes.Remove(p);
                else if (p.due <= now + 1e-6 && invokes.Remove(p))
                    Message(p.owner, p.methodName, null);
            }

            for (int i = 0, count = coroutines.Count; i < count; i++)
            {
                Waiting w = coroutines[i];
                if (w.coroutine.done)
                    continue;
                if (w.after != null && !w.after.done || w.frame > Time.frameCount || w.due > now + 1e-6)
                    continue;
                Advance(w);
            }
            coroutines.RemoveAll(w => w.coroutine.done);

            Each(running, "LateUpdate");
            // OnGUI is sent once per frame here; Unity sends it once for each GUI event, so
            // usually several times in a frame.
            Each(running, "OnGUI");

            for (int i = 0; i < destroys.Count; i++)
            {
                if (destroys[i].due <= now + 1e-6)
                {
                    Object target = destroys[i].target;
                    destroys.RemoveAt(i--);
                    DestroyNow(target);
                }
            }
            objects.RemoveAll(o => o.destroyed);
            foreach (List<GameObject> list in tags.Values)
                list.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(c => c.destroyed);
            foreach (List<Component> list in components.Values)
                list.RemoveAll(c => c.destroyed);
            down.Clear();
            click = null;
        }

        private static void Each(MonoBehaviour[] running, string message)
        {
            foreach (MonoBehaviour mb in running)
                if (mb.started && mb.isActiveAndEnabled && !mb.destroyed)
                    Message(mb, message, null);
        }

        internal static List<T> Live<T>() => Every<T>().Where(c => (c as Component).gameObject.activeInHierarchy).ToList();

        /// <summary>The components of a type, those on inactive objects too; none may be added meanwhile.</summary>
        internal static IEnumerable<T> Every<T>()
        {
            foreach (KeyValuePair<Type, List<Component>> pair in components)
                if (typeof(T).IsAssignableFrom(pair.Key))
                    foreach (Component c in pair.Value)
                        if (!c.destroyed)
                            yield return (T)(object)c;
        }

        internal static IEnumerable<GameObject> Objects() => objects.Where(o => !o.destroyed);

        internal static void Register(GameObject go)
        {
            objects.Add(go);
            Retag(go, null, go.tag);
        }

        /// <summary>The live objects with a tag, kept by tag so that the scripts' searches stay quick.</summary>
        internal static IEnumerable<GameObject> Tagged(string tag) =>
            tags.TryGetValue(tag, out List<GameObject> list) ? list : Enumerable.Empty<GameObject>();

        internal static void Retag(GameObject go, string from, string to)
        {
            if (from != null && tags.TryGetValue(from, out List<GameObject> old))
                old.Remove(go);
            if (!tags.TryGetValue(to, out List<GameObject> list))
                tags[to] = list = new List<GameObject>();
            list.Add(go);
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
            if (!components.TryGetValue(c.GetType(), out List<Component> list))
                components[c.GetType()] = list = new List<Component>();
            list.Add(c);
        }

        /// <summary>Runs Awake, OnEnable and OnDisable on the object and its children as their state asks.</summary>
        internal static void Refresh(GameObject go)
        {
            if (go == null)
                return;
            foreach (Component c in go.components.ToArray())
            {
                if (c is not MonoBehaviour mb || mb.destroyed)
                    continue;
                if (go.activeInHierarchy && !mb.awoken)
                {
                    mb.awoken = true;
                    Message(mb, "Awake", null);
                }
                bool on = mb.enabled && go.activeInHierarchy && !mb.destroyed;
                if (on && !mb.enabledCalled)
                {
                    mb.enabledCalled = true;
                    Message(mb, "OnEnable", null);
                }
                else if (!on && mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Message(mb, "OnDisable", null);
                }
                if (!go.activeInHierarchy)
                    StopCoroutines(mb, w => true);
            }
            foreach (Transform child in go.transform)
                Refresh(child.gameObject);
        }

        private static MethodInfo Find(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found))
                return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
            methods[(type, name)] = found;
            return found;
        }

        /// <summary>Calls a method by name, with or without its one argument; null when there is none.</summary>
        internal static object Call(MonoBehaviour mb, string name, object value) => Call(mb, Find(mb.GetType(), name), value);

        private static object Call(MonoBehaviour mb, MethodInfo method, object value)
        {
            if (method == null)
                return null;
            ParameterInfo[] parameters = method.GetParameters();
            object[] args = parameters.Length == 0 ? null
                : new[] { value == null && parameters[0].HasDefaultValue ? parameters[0].DefaultValue : value };
            try
            {
                return method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                // An exception from a script leaves Frame at once, so the rest of that frame does
                // not run; Unity logs such an exception and goes on with the other scripts.
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>A message as the engine sends it: a method that returns IEnumerator runs as a coroutine.</summary>
        internal static bool Message(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = Find(mb.GetType(), name);
            if (Call(mb, method, value) is IEnumerator routine)
                StartCoroutine(mb, name, routine);
            return method != null;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, string methodName, IEnumerator routine)
        {
            if (routine == null || !owner.gameObject.activeInHierarchy)
                return null;
            var coroutine = new Coroutine(owner, methodName, routine);
            var waiting = new Waiting { coroutine = coroutine };
            coroutines.Add(waiting);
            Advance(waiting);
            return coroutine;
        }

        private static void Advance(Waiting w)
        {
            Coroutine c = w.coroutine;
            if (c.owner.destroyed || !c.routine.MoveNext())
            {
                c.done = true;
                return;
            }
            w.after = null;
            w.due = 0;
            w.frame = Time.frameCount + 1;
            // Any other yielded value, null included, resumes in the next frame, whereas Unity
            // gives WaitForFixedUpdate, WaitForEndOfFrame and custom yield instructions their own
            // timing.
            switch (c.routine.Current)
            {
                case WaitForSeconds wait:
                    w.due = now + wait.seconds;
                    break;
                case Coroutine other:
                    w.after = other;
                    break;
                case IEnumerator nested:
                    w.after = StartCoroutine(c.owner, null, nested);
                    break;
            }
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (Waiting w in coroutines)
                if (w.coroutine.owner == (object)owner && which(w.coroutine))
                    w.coroutine.done = true;
        }

        internal static void Invoke(MonoBehaviour owner, string methodName, float time) =>
            invokes.Add(new Pending { owner = owner, methodName = methodName, due = now + time });

        internal static void CancelInvoke(MonoBehaviour owner, string methodName) =>
            invokes.RemoveAll(p => p.owner == (object)owner && (methodName == null || p.methodName == methodName));

        internal static void ScheduleDestroy(Object target, float delay) => destroys.Add((target, now + delay));

        private static void DestroyNow(Object target)
        {
            if (target.destroyed)
                return;
            // A Transform passed on its own is left as it is, where Unity refuses to destroy it
            // and logs an error.
            if (target is GameObject go)
            {
                foreach (Transform child in go.transform)
                    DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                        Retire(mb);
                    c.destroyed = true;
                }
                go.transform.Detach();
                go.destroyed = true;
            }
            else if (target is Component c && target is not Transform)
            {
                if (c is MonoBehaviour mb)
                    Retire(mb);
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else if (target is not Component)
            {
                target.destroyed = true;
            }
        }

        private static void Retire(MonoBehaviour mb)
        {
            if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Message(mb, "OnDisable", null);
            }
            if (mb.awoken)
                Message(mb, "OnDestroy", null);
            StopCoroutines(mb, c => true);
            CancelInvoke(mb, null);
        }
    }
}
