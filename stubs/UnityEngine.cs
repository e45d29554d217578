// Stand-in for the Unity engine's runtime (UnityEngine): the frame loop that Unity's player runs, time,
// screen, touch input, logging, PlayerPrefs kept in a file, coroutine waits and the attributes that
// the game's scripts use. The host builds the scene, starts it and steps frames through FrameLoop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class FrameLoop
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly List<Routine> _routines = new List<Routine>();
        private static readonly List<GameObject> _toDestroy = new List<GameObject>();
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();
        private static bool _sceneStarted;
        private static int _frame;

        /// <summary>The live objects of the scene, active or not.</summary>
        public static IReadOnlyList<GameObject> Scene => Objects;

        /// <summary>Takes an object and its children out of the scene: it never runs, and is only copied.</summary>
        public static void KeepAsPrefab(GameObject prefab)
        {
            Objects.Remove(prefab);
            prefab.transform.children.ForEach(child => KeepAsPrefab(child.gameObject));
        }

        /// <summary>Wakes every active object, once the host has wired the fields.</summary>
        public static void StartScene()
        {
            _sceneStarted = true;
            Objects.ToList().ForEach(Wake);
        }

        /// <summary>One frame: triggers, Start and Update, coroutines, then what was destroyed goes.</summary>
        public static void Step()
        {
            _frame++;
            Time.time += Time.deltaTime;
            Triggers();
            // Unlike Unity, which runs Start for every newly active behaviour before any Update of
            // that frame, this pass runs each behaviour's Start just before its own first Update,
            // in list order.
            foreach (var behaviour in Objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList())
            {
                if (!behaviour.enabled || !behaviour.awoken || !behaviour.gameObject.activeInHierarchy)
                {
                    continue;
                }
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
                Send(behaviour, "Update");
            }
            foreach (var routine in _routines.ToList())
            {
                if (!_routines.Contains(routine) || routine.Frame == _frame || routine.ResumeAt > Time.time + 1e-4)
                {
                    continue;
                }
                if (!routine.Owner || !routine.Owner.gameObject.activeInHierarchy || !Advance(routine))
                {
                    _routines.Remove(routine);
                }
            }
            _toDestroy.ForEach(Remove);
            _toDestroy.Clear();
        }

        internal static void Wake(GameObject gameObject)
        {
            if (!_sceneStarted || !gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (var behaviour in gameObject.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            gameObject.transform.children.ToList().ForEach(child => Wake(child.gameObject));
        }

        internal static void Destroy(GameObject gameObject) => _toDestroy.Add(gameObject);

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { Owner = owner, Steps = steps, Frame = _frame };
            if (Advance(routine))
            {
                _routines.Add(routine);
            }
        }

        internal static void StopCoroutine(MonoBehaviour owner, IEnumerator steps)
        {
            _routines.RemoveAll(r => r.Owner == owner && r.Steps == steps);
        }

        private static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.Steps.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception e)
            {
                Console.WriteLine("exception " + e);
                return false;
            }
            routine.ResumeAt = routine.Steps.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        private static void Send(MonoBehaviour behaviour, string message, params object[] args)
        {
            var method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("exception " + e.InnerException);
            }
        }

        private static void Remove(GameObject gameObject)
        {
            gameObject.destroyed = true;
            Objects.Remove(gameObject);
            gameObject.transform.children.ForEach(child => Remove(child.gameObject));
        }

        /// <summary>Sends OnTriggerEnter to both objects when two enabled colliders start to overlap.</summary>
        private static void Triggers()
        {
            // Unlike Unity, no Rigidbody or isTrigger flag is needed: any two enabled colliders on
            // active objects that overlap in the X-Y plane get OnTriggerEnter. No OnTriggerStay or
            // OnTriggerExit is sent.
            var colliders = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>())
                .Where(c => c.enabled).ToList();
            var touching = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !Overlap(Shape(a), Shape(b)))
                    {
                        continue;
                    }
                    touching.Add((a, b));
                    if (!_touching.Contains((a, b)))
                    {
                        a.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter", b));
                        b.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(m => Send(m, "OnTriggerEnter", a));
                    }
                }
            }
            _touching = touching;
        }

        /// <summary>The centre and half sides of a box, or of a sphere with its radius, in the X-Y plane.</summary>
        private static (float x, float y, float w, float h, bool round) Shape(Collider collider)
        {
            Vector3 p = collider.transform.position, s = collider.transform.localScale;
            if (collider is BoxCollider box)
            {
                return (p.x + box.center.x * s.x, p.y + box.center.y * s.y,
                    Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2, false);
            }
            var sphere = (SphereCollider)collider;
            float radius = sphere.radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            return (p.x + sphere.center.x * s.x, p.y + sphere.center.y * s.y, radius, radius, true);
        }

        private static bool Overlap((float x, float y, float w, float h, bool round) a, (float x, float y, float w, float h, bool round) b)
        {
            if (a.round)
            {
                (a, b) = (b, a);
            }
            float dx = Math.Abs(a.x - b.x), dy = Math.Abs(a.y - b.y);
            if (a.round)
            {
                return dx * dx + dy * dy < (a.w + b.w) * (a.w + b.w);
            }
            if (!b.round)
            {
                return dx < a.w + b.w && dy < a.h + b.h;
            }
            float outX = Math.Max(dx - a.w, 0), outY = Math.Max(dy - a.h, 0);
            return outX * outX + outY * outY < b.w * b.w;
        }

        private class Routine
        {
            public MonoBehaviour Owner;
            public IEnumerator Steps;
            public int Frame;
            public float ResumeAt;
        }
    }

    /// <summary>
    /// Unlike Unity, where deltaTime is measured from each frame, it stays at a fixed 1/60 s, and
    /// time grows only when the host calls FrameLoop.Step.
    /// </summary>
    public static class Time
    {
        /// <summary>The host's fixed step.</summary>
        public static float deltaTime = 1f / 60f;
        public static float time;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 400, whereas Unity reports the device's value.
        /// </summary>
        public static float dpi = 400f;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Application
    {
        public static int targetFrameRate;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host for each frame.</summary>
        public static Touch[] touches = new Touch[0];

        public static int touchCount => touches.Length;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine("log " + message);
    }

    /// <summary>Kept in the file that the host names, so that values last between launches.</summary>
    public static class PlayerPrefs
    {
        public static string FilePath;
        private static Dictionary<string, int> _values;

        private static Dictionary<string, int> Values => _values ??= FilePath != null && File.Exists(FilePath)
            ? File.ReadAllLines(FilePath).ToDictionary(l => l[..l.LastIndexOf('=')], l => int.Parse(l[(l.LastIndexOf('=') + 1)..]))
            : new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue) => Values.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) => Values[key] = value;

        /// <summary>
        /// Values reach the file only here; Unity also writes changed preferences when the
        /// application quits.
        /// </summary>
        public static void Save()
        {
            if (FilePath != null)
            {
                File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value));
            }
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Effects.cs imports this namespace; nothing in it is called.</summary>
    public static class SceneManager
    {
    }
}
