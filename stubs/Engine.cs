// Stand-in for the engine's player loop: scenes, lifecycle calls, coroutines, game time and Destroy.
// A frame is 1/60 s of game time; FixedUpdate and the physics step run every 0.02 s of it. See README.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static bool loading;
        internal static int activeScene = -1;
        internal static long frame;
        internal static double time, fixedAccumulator;
        static int? pendingScene;
        static readonly List<(Object obj, double due)> destroys = new List<(Object, double)>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Registers the next scene of the build, in build order.</summary>
        public static void AddScene(string name, Action build) => scenes.Add((name, build));

        /// <summary>Loads the scene at once, as the engine does with the first scene of the build.</summary>
        public static void Load(int index)
        {
            foreach (GameObject o in objects.Where(o => o.transform.parent == null && !o.kept).ToList()) DoDestroy(o);
            activeScene = index;
            Physics2D.contacts.Clear();
            int before = objects.Count;
            loading = true;
            try { scenes[index].build(); }
            finally { loading = false; }
            foreach (GameObject o in objects.Skip(before).Where(o => o.transform.parent == null).ToList()) Activate(o);
            FlushDestroys();
        }

        internal static void LoadLater(int index) => pendingScene = index;

        public static void Frame()
        {
            frame++;
            Time.unscaledDeltaTime = FrameTime;
            Time.deltaTime = FrameTime * Time.timeScale;
            time += Time.deltaTime;
            fixedAccumulator += Time.deltaTime;
            while (fixedAccumulator >= 0.02 - 1e-6)
            {
                fixedAccumulator -= 0.02;
                Time.deltaTime = 0.02f;
                Starts();
                Each("FixedUpdate");
                Physics2D.Step(0.02f);
                Time.deltaTime = FrameTime * Time.timeScale;
            }
            Starts();
            // Only FixedUpdate, Update and OnGUI are called each frame; unlike Unity, LateUpdate
            // is never called.
            Each("Update");
            RunCoroutines();
            // OnGUI runs once a frame here, after the coroutines; Unity can call it several times
            // a frame, once per GUI event.
            Each("OnGUI");
            FlushDestroys();
            if (pendingScene is int next)
            {
                pendingScene = null;
                Load(next);
            }
            Input.EndFrame();
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++) Frame();
        }

        /// <summary>The components of a type on the live objects, in the order the objects were made.</summary>
        internal static List<T> Live<T>() =>
            objects.Where(o => o.Live).SelectMany(o => o.components).OfType<T>().Where(c => !((Component)(object)c).destroyed).ToList();

        static void Starts()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>().Where(m => m.awoken && !m.started))
            {
                mb.started = true;
                if (!mb.destroyed) Call(mb, "Start");
            }
        }

        static void Each(string method)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (mb.started && !mb.destroyed && mb.gameObject.Live) Call(mb, method);
        }

        internal static void Activate(GameObject go)
        {
            if (!go.Live) return;
            foreach (Component c in go.components.ToList()) Activate(c);
            foreach (Transform child in go.transform.children.ToList()) Activate(child.gameObject);
        }

        internal static void Activate(Component c)
        {
            if (!(c is MonoBehaviour mb) || mb.destroyed || !mb.gameObject.Live) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            Call(mb, "OnEnable");
        }

        /// <summary>Calls a script's message method by name, as the engine does, whatever its access.</summary>
        internal static void Call(Component c, string method, params object[] args)
        {
            Type t = c.GetType();
            if (!methods.TryGetValue((t, method), out MethodInfo m))
                methods[(t, method)] = m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(c, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        /// <summary>Like the engine, the run logs a script's exception and goes on.</summary>
        static void Report(Exception e) => Console.Error.WriteLine(e);

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null) destroys.Add((obj, time + t));
        }

        static void FlushDestroys()
        {
            var due = destroys.Where(d => d.due <= time + 1e-6).ToList();
            destroys.RemoveAll(d => d.due <= time + 1e-6 || d.obj.destroyed);
            foreach (var d in due) DoDestroy(d.obj);
        }

        /// <summary>
        /// Destroying calls neither OnDisable nor OnDestroy on the scripts it removes, unlike
        /// Unity, which calls both before the object goes.
        /// </summary>
        static void DoDestroy(Object obj)
        {
            if (obj.destroyed) return;
            // A Transform given to Destroy takes its whole object with it, unlike Unity, which
            // refuses to destroy a Transform and logs an error.
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToList()) DoDestroy(child.gameObject);
                go.transform.parent?.children.Remove(go.transform);
                foreach (Component c in go.components) c.destroyed = true;
                objects.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Transform tr) DoDestroy(tr.gameObject);
            else
            {
                var c = (Component)obj;
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            Step(co);
            if (!co.done) coroutines.Add(co);
            return co;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine co in coroutines.ToList())
            {
                if (co.owner.destroyed || !co.owner.gameObject.Live) co.done = true;
                else if (frame >= co.resumeFrame && time >= co.resumeTime - 1e-6 && (co.wait == null || co.wait.done)) Step(co);
            }
            coroutines.RemoveAll(c => c.done);
        }

        static void Step(Coroutine co)
        {
            co.wait = null;
            co.resumeFrame = frame + 1;
            co.resumeTime = 0;
            while (co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Report(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds w: co.resumeTime = time + w.seconds; return;
                    case IEnumerator inner: co.stack.Push(inner); continue;
                    case Coroutine other: co.wait = other; return;
                    default: return; // null, or a WWW that is already done: the next frame
                }
            }
            co.done = true;
        }
    }
}

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal Coroutine wait;
        internal long resumeFrame;
        internal double resumeTime;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() =>
            new Scene { buildIndex = StandIn.Engine.activeScene, name = StandIn.Engine.scenes[StandIn.Engine.activeScene].name };
        public static void LoadScene(int sceneBuildIndex) => StandIn.Engine.LoadLater(sceneBuildIndex);
        public static void LoadScene(string sceneName) =>
            StandIn.Engine.LoadLater(StandIn.Engine.scenes.FindIndex(s => s.name == sceneName));
    }
}
