// Stand-in for the Unity player loop: the part of the engine that the host (example/) drives.
// It runs the lifecycle messages (Awake, OnEnable, Start, Update, OnDisable), Invoke and
// coroutines in fixed frames of 0.02 s of game time, destroys objects at the end of a frame and
// loads scenes through the builders the host registers in place of scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace UnityStandIn
{
    public static class Engine
    {
        public const double FrameTime = 0.02;
        /// <summary>PlayerPrefs' file, per user as the engine keeps it.</summary>
        public static string PrefsFile = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Program", "prefs");
        public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        /// <summary>Exceptions the scripts threw; the engine logs them and goes on, as Unity does.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();
        public static double time;

        internal class Pending
        {
            public readonly MonoBehaviour owner; public readonly string method; public double due; public int frame;
            public IEnumerator routine;
            public Pending(MonoBehaviour owner, string method, double due) { this.owner = owner; this.method = method; this.due = due; }
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Pending> invokes = new List<Pending>(), coroutines = new List<Pending>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Action> posted = new List<Action>();
        internal static readonly HashSet<string> keys = new HashSet<string>();
        static List<MonoBehaviour> building;
        static string pendingScene;
        static int frame;

        /// <summary>Destroys every object and clears the frame state and PlayerPrefs' cache.</summary>
        public static void Reset()
        {
            foreach (GameObject go in roots.ToList()) DestroyNow(go);
            destroyQueue.Clear(); invokes.Clear(); coroutines.Clear(); behaviours.Clear(); posted.Clear(); keys.Clear(); Errors.Clear();
            pendingScene = null; time = 0; frame = 0;
            PlayerPrefs.values = null;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            return roots.ToList().SelectMany(r => r.transform.Subtree(true)).Select(t => t.gameObject);
        }

        public static void LoadScene(string name) { pendingScene = name; }

        public static void LoadSceneNow(string name)
        {
            pendingScene = null;
            Action builder;
            if (!Scenes.TryGetValue(name, out builder))
            {
                Debug.Log("Scene '" + name + "' couldn't be loaded: it is not in the build");
                return;
            }
            foreach (GameObject go in roots.Where(r => !r.kept).ToList()) DestroyNow(go);
            building = new List<MonoBehaviour>();
            try { builder(); }
            finally
            {
                List<MonoBehaviour> built = building;
                building = null;
                foreach (MonoBehaviour b in built) Wake(b);
            }
            FlushDestroy();
        }

        public static void PressKey(string name) { keys.Add(name); }

        /// <summary>Runs the action at the start of the next frame, as messages from the Android side arrive.</summary>
        public static void Post(Action action) { posted.Add(action); }

        public static void Run(double seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / FrameTime); i < n; i++) Frame();
        }

        public static void Frame()
        {
            time += FrameTime;
            frame++;
            List<Action> messages = posted.ToList();
            posted.Clear();
            foreach (Action a in messages) Guard(a);
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && !b.started) { b.started = true; Call(b, "Start", null); }
            foreach (MonoBehaviour b in behaviours.ToList())
                if (Live(b) && b.started) Call(b, "Update", null);
            keys.Clear();
            foreach (Pending p in invokes.Where(p => p.due <= time + 1e-9).ToList())
            {
                invokes.Remove(p);
                if (!p.owner.destroyed) Call(p.owner, p.method, null);
            }
            foreach (Pending c in coroutines.Where(c => c.due <= time + 1e-9 && c.frame < frame).ToList())
                if (coroutines.Contains(c)) Step(c);
            FlushDestroy();
            if (pendingScene != null) LoadSceneNow(pendingScene);
        }

        static bool Live(MonoBehaviour b) { return !b.destroyed && b.awoken && b.enabled && b.gameObject.activeInHierarchy; }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
        {
            Pending c = new Pending(owner, method, 0) { routine = routine };
            coroutines.Add(c);
            Step(c);
            return new Coroutine();
        }

        static void Step(Pending c)
        {
            bool more = false;
            Guard(() => more = c.routine.MoveNext());
            if (!more || c.owner.destroyed) { coroutines.Remove(c); return; }
            // A yielded Coroutine, WaitForEndOfFrame, null or any other value resumes the routine
            // in the next frame, after Update. Unity instead resumes WaitForEndOfFrame at the end
            // of the same frame and waits for a yielded Coroutine to finish.
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.due = wait == null ? 0 : time + wait.seconds;
            c.frame = frame;
        }

        internal static void Added(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (building != null) building.Add(b); else Wake(b);
        }

        static void Wake(MonoBehaviour b)
        {
            if (b.destroyed || !b.gameObject.activeInHierarchy) return;
            if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            if (!b.destroyed && b.enabled && !b.onEnableCalled && b.gameObject.activeInHierarchy)
            {
                b.onEnableCalled = true;
                Call(b, "OnEnable", null);
            }
        }

        static void Disable(MonoBehaviour b)
        {
            if (!b.onEnableCalled) return;
            b.onEnableCalled = false;
            Call(b, "OnDisable", null);
        }

        internal static void EnableChanged(MonoBehaviour b, bool enabled)
        {
            if (enabled) Wake(b); else Disable(b);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (building != null) return;
            foreach (Transform t in go.transform.Subtree(true).ToList())
                foreach (MonoBehaviour b in t.gameObject.components.OfType<MonoBehaviour>().ToList())
                {
                    if (active) Wake(b);
                    else if (!b.gameObject.activeInHierarchy)
                    {
                        Disable(b);
                        coroutines.RemoveAll(c => c.owner == b);
                    }
                }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            GameObject go = obj as GameObject;
            bool whole = (object)go != null;
            List<Component> doomed = whole
                ? go.transform.Subtree(true).SelectMany(t => t.gameObject.components).ToList()
                : new List<Component> { (Component)obj };
            // No OnDestroy message reaches the destroyed behaviours, unlike Unity, which calls
            // OnDestroy on each behaviour that was awoken.
            foreach (MonoBehaviour b in doomed.OfType<MonoBehaviour>()) Disable(b);
            foreach (Component c in doomed) { c.destroyed = true; c.gameObject.destroyed |= whole; }
            behaviours.RemoveAll(b => b.destroyed);
            coroutines.RemoveAll(c => c.owner.destroyed);
            if (!whole) ((Component)obj).gameObject.components.Remove((Component)obj);
            else if (go.transform.parent == null) roots.Remove(go);
            else go.transform.parent.children.Remove(go.transform);
        }

        static void FlushDestroy()
        {
            while (destroyQueue.Count > 0)
            {
                List<Object> queue = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (Object o in queue) DestroyNow(o);
            }
        }

        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>Calls a script's method by name, private ones too, as the engine sends its messages.</summary>
        internal static object Call(MonoBehaviour b, string name, object value)
        {
            string key = b.GetType().FullName + "." + name;
            MethodInfo m;
            if (!methods.TryGetValue(key, out m))
            {
                for (Type t = b.GetType(); t != null && m == null; t = t.BaseType)
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
                methods[key] = m;
            }
            if (m == null) return null;
            object result = null;
            object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { value };
            Guard(() => result = m.Invoke(b, args));
            return result;
        }

        static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Errors.Add(inner);
                Console.Error.WriteLine(inner);
            }
        }
    }
}
