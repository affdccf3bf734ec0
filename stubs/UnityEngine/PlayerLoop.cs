// Stand-in for the Unity engine: the frame loop that the Unity player runs (messages, coroutines, Invoke, scene loading).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs one simulated frame per Frame call, in this order: due timers, Start for behaviours not
    /// yet started, one FixedUpdate pass, mouse messages, Update, due Invoke calls, coroutines,
    /// LateUpdate, OnGUI once per queued GUI event, end-of-frame coroutines, and then deferred
    /// destruction, quit and level loading. Messages are found by reflection on the behaviour's
    /// type and its base types below MonoBehaviour, which picks an overload with no parameter or
    /// one, and the lookup is cached per type and name. Unity runs FixedUpdate as many times per
    /// frame as elapsed time calls for, but here every frame runs exactly one FixedUpdate pass.
    /// </summary>
    public static class PlayerLoop
    {
        internal class InvokeEntry { public MonoBehaviour owner; public string method; public float time, rate; }
        class Timer { public float time; public Action action; }

        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Timer> s_timers = new List<Timer>();
        static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
        static readonly Dictionary<string, MethodInfo[]> s_methods = new Dictionary<string, MethodInfo[]>();
        static string s_pendingLevel;
        static System.Threading.Thread s_mainThread;

        /// <summary>Called after a level is loaded with its name, to create the objects the scene holds.</summary>
        public static Action<string> sceneLoader;
        public static bool hasQuit { get; private set; }
        /// <summary>The collider under the mouse, which the host sets; Unity sends it OnMouseEnter/Over/Exit, and OnMouseDown/Drag/Up with the left button.</summary>
        public static GameObject mouseOver;
        static GameObject s_mouseOver;
        internal static bool s_quitCancelled;

        /// <summary>Clears every object (they count as destroyed, with no messages), the time and the input.</summary>
        public static void Reset()
        {
            s_mainThread = System.Threading.Thread.CurrentThread;
            foreach (GameObject go in s_objects)
            {
                go.m_destroyed = true;
                foreach (Component c in go.m_components) c.m_destroyed = true;
            }
            s_objects.Clear();
            s_destroyQueue.Clear();
            s_invokes.Clear();
            s_coroutines.Clear();
            s_timers.Clear();
            s_pendingLevel = null;
            mouseOver = s_mouseOver = null;
            hasQuit = false;
            Time.Reset();
            Input.Reset();
            Application.loadedLevelName = "";
            Application.loadedLevel = 0;
        }

        /// <summary>Runs frames for the given simulated seconds.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / Time.fixedDeltaTime);
            for (int i = 0; i < frames && !hasQuit; i++) Frame();
        }

        /// <summary>Runs frames until the condition holds, at most the given simulated seconds; returns the condition.</summary>
        public static bool RunUntil(Func<bool> condition, float seconds)
        {
            for (float end = Time.time + seconds; !condition(); Frame())
                if (Time.time >= end || hasQuit) return condition();
            return true;
        }

        public static void Frame()
        {
            s_mainThread = System.Threading.Thread.CurrentThread;
            Time.Advance();
            Input.BeginFrame();
            foreach (Timer t in s_timers.ToArray())
                if (Time.time >= t.time) { s_timers.Remove(t); t.action(); }
            List<MonoBehaviour> all = Behaviours();
            foreach (MonoBehaviour mb in all)
                if (Live(mb) && !mb.m_started) { mb.m_started = true; Send(mb, "Start", null, false); }
            Pass(all, "FixedUpdate");
            SendMouseEvents();
            Pass(all, "Update");
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!e.owner) { s_invokes.Remove(e); continue; }
                if (Time.time < e.time) continue;
                if (e.rate < 0f) s_invokes.Remove(e);
                else e.time += e.rate;
                Call(e.owner, e.method, null, false);
            }
            RunCoroutines(false);
            Pass(all, "LateUpdate");
            foreach (Event e in Input.GuiEvents())
            {
                Event.current = e;
                Pass(all, "OnGUI");
            }
            Event.current = new Event();
            RunCoroutines(true);
            foreach (Object o in s_destroyQueue.ToArray()) o.DestroyNow();
            s_destroyQueue.Clear();
            if (Application.s_quitRequested) FinishQuit();
            if (s_pendingLevel != null) LoadPendingLevel();
            Input.EndFrame();
        }

        static void SendMouseEvents()
        {
            Collider c = mouseOver ? mouseOver.GetComponent<Collider>() : null;
            GameObject over = c != null && c.enabled && mouseOver.activeInHierarchy ? mouseOver : null;
            if (over != s_mouseOver)
            {
                if (s_mouseOver) s_mouseOver.SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver);
                s_mouseOver = over;
                if (over) over.SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver);
            }
            if (!over) return;
            if (Input.GetMouseButtonDown(0)) over.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver);
            else if (Input.GetMouseButton(0)) over.SendMessage("OnMouseDrag", SendMessageOptions.DontRequireReceiver);
            over.SendMessage("OnMouseOver", SendMessageOptions.DontRequireReceiver);
            if (Input.GetMouseButtonUp(0)) over.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver);
        }

        public static void ApplicationFocus(bool focus) { Broadcast("OnApplicationFocus", focus); }

        static void FinishQuit()
        {
            Application.s_quitRequested = false;
            s_quitCancelled = false;
            Broadcast("OnApplicationQuit", null);
            if (!s_quitCancelled) hasQuit = true;
        }

        internal static void Broadcast(string message, object arg)
        {
            foreach (MonoBehaviour mb in Behaviours())
                if (mb && mb.gameObject.activeInHierarchy) Send(mb, message, arg, arg != null);
        }

        internal static void LoadLevel(string name) { s_pendingLevel = name; }

        /// <summary>As Unity, engine calls from another thread than the one running the frames (a System.Timers callback) throw.</summary>
        internal static void CheckMainThread(string api)
        {
            if (s_mainThread != null && s_mainThread != System.Threading.Thread.CurrentThread)
                throw new InvalidOperationException(api + " can only be called from the main thread.");
        }

        static void LoadPendingLevel()
        {
            string level = s_pendingLevel;
            s_pendingLevel = null;
            foreach (GameObject go in s_objects.ToArray())
                if (go && go.transform.parent == null && !go.m_dontDestroy) go.DestroyNow();
            Application.loadedLevelName = level;
            // Unity sets loadedLevel to the build index of the scene it loaded, but this stub only
            // counts loads. After two loads it is 2 whatever the level names were, and that count
            // is also the argument sent with OnLevelWasLoaded.
            Application.loadedLevel++;
            if (sceneLoader != null) sceneLoader(level);
            Broadcast("OnLevelWasLoaded", Application.loadedLevel);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var all = new List<MonoBehaviour>();
            foreach (GameObject go in s_objects.ToArray())
                foreach (Component c in go.m_components)
                    if (c is MonoBehaviour) all.Add((MonoBehaviour)c);
            return all;
        }

        static bool Live(MonoBehaviour mb) { return mb && mb.m_awoken && mb.m_enabled && mb.gameObject.activeInHierarchy; }

        static void Pass(List<MonoBehaviour> all, string message)
        {
            foreach (MonoBehaviour mb in all)
                if (Live(mb) && mb.m_started) Send(mb, message, null, false);
        }

        internal static void AwakeAndEnable(MonoBehaviour mb)
        {
            if (!mb.m_awoken)
            {
                mb.m_awoken = true;
                Send(mb, "Awake", null, false);
            }
            if (mb && mb.m_enabled && !mb.m_enableSent && mb.gameObject.activeInHierarchy)
            {
                mb.m_enableSent = true;
                Send(mb, "OnEnable", null, false);
            }
        }

        internal static void Disable(MonoBehaviour mb, bool stopCoroutines)
        {
            if (mb.m_enableSent)
            {
                mb.m_enableSent = false;
                Send(mb, "OnDisable", null, false);
            }
            if (stopCoroutines) StopCoroutines(mb, c => true);
        }

        internal static void AddTimer(float time, Action action) { s_timers.Add(new Timer { time = time, action = action }); }

        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
        {
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + time, rate = rate });
        }

        internal static Type FindType(string name)
        {
            Type found;
            if (s_types.TryGetValue(name, out found)) return found;
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types; }
                foreach (Type t in types)
                    if (t != null && (t.Name == name || t.FullName == name) && (found == null || typeof(Component).IsAssignableFrom(t))) found = t;
            }
            return s_types[name] = found;
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            string key = type.AssemblyQualifiedName + ":" + name;
            MethodInfo[] pair;
            if (s_methods.TryGetValue(key, out pair)) return pair;
            pair = new MethodInfo[2];
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    int n = m.GetParameters().Length;
                    if (m.Name == name && n < 2 && pair[n] == null && !m.IsGenericMethodDefinition) pair[n] = m;
                }
            return s_methods[key] = pair;
        }

        /// <summary>Calls the named method with one or no argument, as Unity's messages do; returns its result.</summary>
        internal static object Call(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            bool found;
            return Call(mb, name, arg, hasArg, out found);
        }

        static object Call(MonoBehaviour mb, string name, object arg, bool hasArg, out bool found)
        {
            MethodInfo[] m = Methods(mb.GetType(), name);
            MethodInfo method = hasArg && m[1] != null ? m[1] : m[0] ?? m[1];
            found = method != null;
            if (method == null) return null;
            object[] args = new object[0];
            if (method.GetParameters().Length == 1)
            {
                Type p = method.GetParameters()[0].ParameterType;
                if (arg != null && !p.IsInstanceOfType(arg) && arg is IConvertible) arg = Convert.ChangeType(arg, p);
                if (arg == null && p.IsValueType) arg = Activator.CreateInstance(p);
                args = new[] { arg };
            }
            try { return method.Invoke(method.IsStatic ? null : mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        /// <summary>Sends a message; a method that returns IEnumerator runs as a coroutine. Returns whether a receiver was found.</summary>
        internal static bool Send(MonoBehaviour mb, string name, object arg, bool hasArg)
        {
            bool found;
            IEnumerator routine = Call(mb, name, arg, hasArg, out found) as IEnumerator;
            if (routine != null) StartCoroutine(mb, routine, name);
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            var c = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
            if (routine == null || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                c.m_done = true;
                return c;
            }
            c.m_stack.Push(routine);
            s_coroutines.Add(c);
            Advance(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
                if (c.m_owner == owner && match(c)) { c.m_done = true; s_coroutines.Remove(c); }
        }

        static void Advance(Coroutine c)
        {
            while (true)
            {
                IEnumerator top = c.m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); more = false; c.m_stack.Clear(); }
                if (!more)
                {
                    if (c.m_stack.Count > 0) c.m_stack.Pop();
                    if (c.m_stack.Count == 0) { c.m_done = true; s_coroutines.Remove(c); return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator) { c.m_stack.Push((IEnumerator)y); continue; }
                c.m_wait = y;
                c.m_frame = Time.frameCount;
                if (y is WaitForSeconds) c.m_until = Time.time + ((WaitForSeconds)y).m_seconds;
                return;
            }
        }

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.m_wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.m_until;
            if (w is Coroutine) return ((Coroutine)w).m_done;
            if (w is WWW) return ((WWW)w).isDone;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return Time.frameCount > c.m_frame;
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.m_done) continue;
                if (!c.m_owner || !c.m_owner.gameObject.activeInHierarchy) { c.m_done = true; s_coroutines.Remove(c); continue; }
                if (Ready(c, endOfFrame)) Advance(c);
            }
        }
    }
}
