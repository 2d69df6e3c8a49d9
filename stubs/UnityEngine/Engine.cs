// Stand-in for the Unity engine's player loop: lifecycle calls by name, coroutines, invokes, frames and scene loading,
// driven by the example host and the tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public string name;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public Func<bool> ready;
            public int frame;
        }

        internal class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double at;
            public float repeat;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> pending = new List<Component>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        internal static int frame;
        internal static double time;
        internal static KeyCode? key;
        internal static int pendingLevel = -1;

        /// <summary>What Debug.Log and the logged services wrote, in order.</summary>
        public static readonly List<string> Log = new List<string>();
        /// <summary>The scene builders by index, run by Application.LoadLevel.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        public static bool QuitRequested { get; internal set; }

        public static IEnumerable<GameObject> Objects
        {
            get { return objects.ToList(); }
        }

        /// <summary>A new start of the player: no objects, clock at zero, PlayerPrefs read from the file.</summary>
        public static void Reset(string prefsFile)
        {
            foreach (var go in objects.ToList())
            {
                Remove(go);
            }
            routines.Clear();
            invokes.Clear();
            Log.Clear();
            Scenes.Clear();
            GUI.labels.Clear();
            frame = 0;
            time = 0;
            key = null;
            pendingLevel = -1;
            QuitRequested = false;
            PlayerPrefs.Open(prefsFile);
        }

        /// <summary>
        /// Runs a scene builder as a scene loads: the components it adds wake only once it has set
        /// them up, Awake then OnEnable, in the order they were added.
        /// </summary>
        public static void Build(Action builder)
        {
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            var added = pending.ToList();
            pending.Clear();
            foreach (var component in added)
            {
                if (!component.destroyed && component.gameObject.activeInHierarchy)
                {
                    Wake(component, false);
                }
            }
        }

        public static void LoadScene(int level)
        {
            foreach (var go in objects.Where(o => o.transform.parent == null && !o.keep).ToList())
            {
                Object.Destroy(go);
            }
            Build(Scenes[level]);
            foreach (var behaviour in Live().Where(b => b.gameObject.transform.root.gameObject.keep))
            {
                Call(behaviour, "OnLevelWasLoaded", level);
            }
        }

        /// <summary>Escape and the like: down for the next frame only.</summary>
        public static void Press(KeyCode code)
        {
            key = code;
        }

        /// <summary>
        /// Each frame moves the clock a fixed 1/60 s, so Wait(2) steps 120 frames; in Unity frame
        /// time follows the real clock.
        /// </summary>
        public static void Wait(float seconds)
        {
            for (var i = (int)Math.Round(seconds * 60); i > 0 && !QuitRequested; i--)
            {
                Step();
            }
        }

        /// <summary>One frame of 1/60 s: Start, Update, coroutines, invokes, OnGUI, then a pending scene load.</summary>
        public static void Step()
        {
            frame++;
            time += Time.deltaTime;
            foreach (var behaviour in Live().Where(b => !b.started))
            {
                behaviour.started = true;
                Call(behaviour, "Start");
            }
            // Only Start, Update and OnGUI are sent here; Unity also sends FixedUpdate and
            // LateUpdate, which this loop never calls.
            foreach (var behaviour in Live())
            {
                Call(behaviour, "Update");
            }
            foreach (var routine in routines.ToList())
            {
                if (routine.frame < frame && routines.Contains(routine) && (routine.ready == null || routine.ready()))
                {
                    Advance(routine);
                }
            }
            foreach (var invocation in invokes.Where(i => i.at <= time + 1e-6).ToList())
            {
                if (invocation.owner.destroyed || !invokes.Contains(invocation))
                {
                    invokes.Remove(invocation);
                    continue;
                }
                if (invocation.repeat > 0)
                {
                    invocation.at += invocation.repeat;
                }
                else
                {
                    invokes.Remove(invocation);
                }
                Call(invocation.owner, invocation.method);
            }
            GUI.labels.Clear();
            foreach (var behaviour in Live())
            {
                // OnGUI runs once per frame here, whereas Unity calls it several times a frame,
                // once for layout and again for each GUI event.
                Call(behaviour, "OnGUI");
            }
            key = null;
            if (pendingLevel >= 0)
            {
                var level = pendingLevel;
                pendingLevel = -1;
                LoadScene(level);
            }
        }

        internal static IEnumerable<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.ToList())
                .OfType<MonoBehaviour>().Where(b => b.enabled && b.awoken && !b.destroyed).ToList();
        }

        /// <summary>A new component wakes at once on an active object, or once the scene being built is set up.</summary>
        internal static void Added(Component component)
        {
            if (building)
            {
                pending.Add(component);
            }
            else if (component.gameObject.activeInHierarchy)
            {
                Wake(component, false);
            }
        }

        internal static void Wake(Component component, bool activation)
        {
            var wasAwake = component.awoken;
            component.awoken = true;
            if (!wasAwake)
            {
                Call(component, "Awake");
            }
            if ((!wasAwake || activation) && component is Behaviour behaviour && behaviour.enabled)
            {
                Call(component, "OnEnable");
            }
        }

        internal static void Remove(GameObject go)
        {
            foreach (var t in go.transform.Tree().ToList())
            {
                t.gameObject.destroyed = true;
                t.gameObject.components.ForEach(c => c.destroyed = true);
                objects.Remove(t.gameObject);
                routines.RemoveAll(r => ReferenceEquals(r.owner.gameObject, t.gameObject));
            }
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (!methods.TryGetValue((type, name), out var method))
            {
                for (var t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                methods[(type, name)] = method;
            }
            return method;
        }

        /// <summary>
        /// Calls a message method by name, private ones and a base class's too; like the engine, an
        /// exception is logged and the frame goes on.
        /// </summary>
        internal static void Call(object target, string name, params object[] args)
        {
            var method = target is MonoBehaviour behaviour && !behaviour.destroyed ? Method(target.GetType(), name) : null;
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator enumerator, string name)
        {
            var routine = new Routine { owner = owner, name = name };
            routine.stack.Push(enumerator);
            routines.Add(routine);
            Advance(routine);
        }

        private static void Advance(Routine routine)
        {
            while (routine.stack.Count > 0)
            {
                var enumerator = routine.stack.Peek();
                try
                {
                    if (!enumerator.MoveNext())
                    {
                        routine.stack.Pop();
                        continue;
                    }
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    break;
                }
                var current = enumerator.Current;
                if (current is IEnumerator nested)
                {
                    routine.stack.Push(nested);
                    continue;
                }
                // Any other yielded value, WaitForEndOfFrame included, resumes on a later frame
                // here; Unity resumes WaitForEndOfFrame at the end of the same frame.
                routine.frame = frame;
                routine.ready = null;
                if (current is WaitForSeconds wait)
                {
                    var until = time + wait.seconds - 1e-6;
                    routine.ready = () => time >= until;
                }
                else if (current is WWW www)
                {
                    routine.ready = () => www.isDone;
                }
                return;
            }
            routines.Remove(routine);
        }
    }
}
