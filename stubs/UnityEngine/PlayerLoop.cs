// Stand-in for Unity's player loop, driven by the host: one RunFrame call runs one frame
// (Start, Update, coroutines, Invoke, OnDrawGizmos), as the engine does for a loaded scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public object wait;
            public float resumeTime;
            public int frame;
        }

        class Pending
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
        }

        static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<Routine> routines = new List<Routine>();
        static List<Pending> invokes = new List<Pending>();
        static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static int frame;

        public static Exception lastError;

        public static void LoadScene()
        {
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            frame = 0;
            lastError = null;
            Time.time = 0;
            Application.hasQuit = false;
            Input.Clear();
            Gizmos.drawnLines.Clear();
        }

        public static void PressKey(KeyCode key)
        {
            Input.next.Add(key);
        }

        public static void RunFrame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();

            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (!b.started && IsRunning(b))
                {
                    b.started = true;
                    if (Call(b, "Start") is IEnumerator body)
                    {
                        StartRoutine(b, body);
                    }
                }
            }

            int count = behaviours.Count;
            for (int i = 0; i < count; i++)
            {
                if (behaviours[i].started && IsRunning(behaviours[i]))
                {
                    Call(behaviours[i], "Update");
                }
            }

            // Coroutines keep stepping when their owner is disabled or its GameObject is inactive,
            // unlike Unity, which stops a coroutine when its GameObject is deactivated.
            foreach (Routine r in routines.ToArray())
            {
                // Unity waits on a yielded coroutine or nested IEnumerator until it finishes; here
                // any yield that is neither WaitForSeconds nor a CustomYieldInstruction waits only
                // one frame.
                bool ready = r.wait is WaitForSeconds ? Time.time >= r.resumeTime
                    : r.wait is CustomYieldInstruction c ? !c.keepWaiting : frame > r.frame;
                if (ready)
                {
                    Step(r);
                }
            }

            foreach (Pending p in invokes.ToArray())
            {
                if (Time.time >= p.time && invokes.Remove(p))
                {
                    // A method name the owner lacks is skipped silently, where Unity logs an error
                    // for an Invoke it cannot call.
                    Call(p.owner, p.method);
                }
            }

            Gizmos.drawnLines.Clear();
            for (int i = 0; i < behaviours.Count; i++)
            {
                if (IsRunning(behaviours[i]))
                {
                    Call(behaviours[i], "OnDrawGizmos");
                }
            }
        }

        static bool IsRunning(MonoBehaviour b)
        {
            return b.enabled && b.gameObject.activeInHierarchy;
        }

        internal static void Register(MonoBehaviour b)
        {
            behaviours.Add(b);
        }

        internal static void AwakeTree(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour b && !b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                AwakeTree(child.gameObject);
            }
        }

        internal static object Call(MonoBehaviour b, string name)
        {
            Type type = b.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[(type, name)] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        internal static void StartRoutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine r = new Routine { owner = owner, body = body };
            routines.Add(r);
            Step(r);
        }

        static void Step(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                {
                    routines.Remove(r);
                    return;
                }
            }
            catch (Exception e)
            {
                routines.Remove(r);
                Report(e);
                return;
            }
            r.wait = r.body.Current;
            r.frame = frame;
            if (r.wait is WaitForSeconds w)
            {
                r.resumeTime = Time.time + w.seconds;
            }
        }

        internal static void Schedule(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Pending { owner = owner, method = method, time = Time.time + delay });
        }

        internal static void Unschedule(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(p => p.owner == owner && p.method == method);
        }

        static void Report(Exception e)
        {
            lastError = e;
            Debug.Log(e.ToString());
        }
    }

    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
