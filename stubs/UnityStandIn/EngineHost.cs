// Stand-in for the Unity engine's player loop: the scene's objects, the script messages in Unity's
// order, coroutines, Invoke, input and IMGUI clicks. The example and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The host's side of the engine: a new scene, play, one frame, a key held down, an IMGUI click.
    /// An exception thrown by a script's callback is logged and the frame goes on, as in Unity.
    /// </summary>
    public static class EngineHost
    {
        private class Routine
        {
            public Behaviour owner;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public double until;
            public int frame;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<Tuple<MonoBehaviour, string, double>> invokes = new List<Tuple<MonoBehaviour, string, double>>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> keysPending = new HashSet<KeyCode>();
        internal static double now, fixedTime;
        private static int frameCount;
        private static bool playing;

        /// <summary>Every line that Debug.Log wrote since the scene began.</summary>
        public static readonly List<string> Log = new List<string>();

        /// <summary>The IMGUI buttons ("[label]") and labels drawn in the last frame.</summary>
        public static readonly List<string> GuiDrawn = new List<string>();

        /// <summary>The label of the IMGUI button to click in the next frame; null once clicked.</summary>
        public static string GuiClick;

        public static IEnumerable<GameObject> Roots { get { return roots.ToList(); } }

        /// <summary>Destroys the scene and starts a new, empty one in edit mode.</summary>
        public static void NewScene()
        {
            playing = false;
            foreach (GameObject root in roots.ToList())
            {
                Destroy(root, true);
            }
            routines.Clear();
            invokes.Clear();
            destroyQueue.Clear();
            keysDown.Clear();
            keysPending.Clear();
            Log.Clear();
            GuiDrawn.Clear();
            GuiClick = null;
            now = fixedTime = 0;
            Time.timeScale = 1;
            Time.deltaTime = 0;
            PlayerPrefs.Unload();
            Resources.Unload();
            Facebook.Unity.FB.Reset();
            UnityEngine.Advertisements.Advertisement.Reset();
        }

        /// <summary>Loads the built scene: Awake and OnEnable run on every active object.</summary>
        public static void Play()
        {
            playing = true;
            foreach (GameObject root in roots.ToList())
            {
                Refresh(root);
            }
        }

        public static void PressKey(KeyCode key) { keysPending.Add(key); }

        /// <summary>Runs one frame of dt seconds in Unity's order.</summary>
        public static void Frame(float dt)
        {
            frameCount++;
            keysDown.UnionWith(keysPending);
            keysPending.Clear();
            Time.deltaTime = dt * Time.timeScale;
            now += Time.deltaTime;
            foreach (Behaviour b in Active().Where(b => !b.started))
            {
                if (!b.running)
                {
                    continue;
                }
                b.started = true;
                Send(b, "Start");
            }
            // The fixed step is a set 0.02 seconds, Unity's default. A long frame runs as many
            // FixedUpdate calls as it needs. Unity reads Time.fixedDeltaTime and caps the catch-up
            // at its maximum allowed timestep.
            while (now - fixedTime >= 0.02 - 1e-6)
            {
                fixedTime += 0.02;
                Broadcast("FixedUpdate");
            }
            Broadcast("Update");
            foreach (var invoke in invokes.Where(i => i.Item3 <= now + 1e-6).ToList())
            {
                invokes.Remove(invoke);
                if (!invoke.Item1.destroyed)
                {
                    Send(invoke.Item1, invoke.Item2);
                }
            }
            Resume(false);
            GuiDrawn.Clear();
            // OnGUI runs once a frame here. Unity calls it once for each IMGUI event, at least for
            // layout and repaint, so it runs several times a frame.
            Broadcast("OnGUI");
            Resume(true);
            foreach (Object obj in destroyQueue.ToList())
            {
                Destroy(obj, true);
            }
            destroyQueue.Clear();
            keysDown.Clear();
        }

        /// <summary>Runs an action as the engine runs a callback: an exception is logged.</summary>
        public static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                while (e is TargetInvocationException && e.InnerException != null)
                {
                    e = e.InnerException;
                }
                Debug.LogException(e);
            }
        }

        /// <summary>Sets a field, private or serialized, as a scene file would.</summary>
        public static void SetField(object target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return;
                }
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }

        internal static IEnumerable<GameObject> AllObjects(bool activeOnly, IEnumerable<GameObject> from = null)
        {
            Stack<GameObject> stack = new Stack<GameObject>((from ?? roots).Reverse().ToList());
            while (stack.Count > 0)
            {
                GameObject g = stack.Pop();
                if (g.destroyed || (activeOnly && !g.activeSelf))
                {
                    continue;
                }
                yield return g;
                for (int i = g.transform.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(g.transform.children[i].gameObject);
                }
            }
        }

        private static List<Behaviour> Active()
        {
            return AllObjects(true).SelectMany(g => g.components).OfType<Behaviour>().Where(b => b.running).ToList();
        }

        private static void Broadcast(string message)
        {
            foreach (Behaviour b in Active().Where(b => b.started))
            {
                if (b.running)
                {
                    Send(b, message);
                }
            }
        }

        internal static void Send(Component target, string message, params object[] args)
        {
            MethodInfo method = FindMethod(target.GetType(), message, args.Length);
            if (method != null)
            {
                Run(() => method.Invoke(target, args));
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters;
            MethodInfo method;
            if (!messages.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                }
                messages[key] = method;
            }
            return method;
        }

        /// <summary>
        /// Brings a subtree's behaviours in line with its active state: Awake once when first active,
        /// OnEnable and OnDisable as they turn on and off; a deactivated object's coroutines stop.
        /// </summary>
        internal static void Refresh(GameObject g)
        {
            if (!playing)
            {
                return;
            }
            foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
            {
                bool active = g.activeInHierarchy;
                if (active && !b.awoken)
                {
                    b.awoken = true;
                    Send(b, "Awake");
                }
                bool on = g.activeInHierarchy && b.enabledFlag && !b.destroyed;
                if (!g.activeInHierarchy)
                {
                    routines.RemoveAll(r => r.owner == b);
                }
                if (on != b.running)
                {
                    b.running = on;
                    Send(b, on ? "OnEnable" : "OnDisable");
                }
            }
            foreach (Transform child in g.transform.children.ToList())
            {
                Refresh(child.gameObject);
            }
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if ((object)obj == null || obj.destroyed)
            {
                return;
            }
            if (!immediate)
            {
                destroyQueue.Add(obj);
                return;
            }
            GameObject g = obj as GameObject;
            if (g == null)
            {
                // A destroyed component gets neither OnDisable nor OnDestroy, and its coroutines
                // keep running. Unity sends both messages and stops its coroutines.
                obj.destroyed = true;
                Component c = obj as Component;
                if (c != null)
                {
                    c.gameObject.components.Remove(c);
                }
                return;
            }
            // The deactivation sends OnDisable through Refresh, but the object's scripts never get
            // OnDestroy, unlike Unity, which sends it.
            g.activeFlag = false;
            Refresh(g);
            foreach (GameObject part in AllObjects(false, new[] { g }).ToList())
            {
                part.destroyed = true;
                part.components.ForEach(c => c.destroyed = true);
            }
            routines.RemoveAll(r => r.owner.destroyed);
            if (g.transform.parent != null)
            {
                g.transform.parent.children.Remove(g.transform);
            }
            roots.Remove(g);
        }

        internal static Coroutine StartCoroutine(Behaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Routine r = new Routine { owner = owner };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return new Coroutine();
        }

        internal static void Invoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(Tuple.Create(owner, method, now + delay));
        }

        private static void Resume(bool endOfFrame)
        {
            foreach (Routine r in routines.ToList())
            {
                if (!routines.Contains(r) || (r.wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                // A yielded object other than WaitForSeconds or WaitForEndOfFrame resumes on the
                // next frame, and that includes a Coroutine from StartCoroutine. Unity holds the
                // caller until that coroutine has finished.
                bool ready = endOfFrame || (r.wait is WaitForSeconds ? now >= r.until - 1e-6 : r.frame < frameCount);
                if (ready)
                {
                    Step(r);
                }
            }
        }

        private static void Step(Routine r)
        {
            while (true)
            {
                IEnumerator top = r.stack.Peek();
                bool more = false, failed = true;
                Run(() =>
                {
                    more = top.MoveNext();
                    failed = false;
                });
                if (failed)
                {
                    routines.Remove(r);
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    if (r.stack.Count == 0)
                    {
                        routines.Remove(r);
                        return;
                    }
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    r.stack.Push((IEnumerator)top.Current);
                    continue;
                }
                r.wait = top.Current;
                r.frame = frameCount;
                WaitForSeconds seconds = r.wait as WaitForSeconds;
                r.until = seconds != null ? now + seconds.seconds : 0;
                return;
            }
        }
    }

    /// <summary>
    /// Instantiate's deep copy: the subtree, its components and their serialized fields, with each
    /// reference into the copied subtree pointed at the copy, listeners included.
    /// </summary>
    internal static class Cloner
    {
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = Mirror(original, map);
            copy.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map.Where(p => p.Key is Component).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            copy.transform.SetParent(parent);
            return copy;
        }

        private static GameObject Mirror(GameObject original, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.activeFlag = original.activeFlag;
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1))
            {
                Component made = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(made);
                map[c] = made;
            }
            foreach (Transform child in original.transform.children)
            {
                GameObject childCopy = Mirror(child.gameObject, map);
                EngineHost.roots.Remove(childCopy);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            Behaviour behaviour = from as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)to).enabledFlag = behaviour.enabledFlag;
            }
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsDefined(typeof(NonSerializedAttribute)) && (engineType || f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object obj = value as Object;
            Delegate d = value as Delegate;
            if ((object)obj != null)
            {
                Object mapped;
                return map.TryGetValue(obj, out mapped) ? mapped : obj;
            }
            if (d != null)
            {
                Object target = d.Target as Object;
                // A delegate whose target lies in the copied subtree is rebound to the copy, so
                // listeners added at run time carry over. Unity's Instantiate copies only
                // persistent listeners.
                return (object)target != null && map.ContainsKey(target) ? Delegate.CreateDelegate(d.GetType(), map[target], d.Method) : d;
            }
            if (value is Array)
            {
                Array array = (Array)((Array)value).Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    array.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return array;
            }
            if (value is IList && value.GetType().IsGenericType)
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            if (value != null && value.GetType().IsClass && value.GetType().Assembly != typeof(object).Assembly && value.GetType().IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(value.GetType(), true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Any other value, such as a dictionary or an instance of a class without
            // [Serializable], is shared by reference between original and copy. Unity leaves such
            // a field in the copy as its constructor set it.
            return value;
        }
    }
}
