// A plain stand-in for the Unity engine: the scene, its player loop, physics queries and contacts,
// and the device (tilt, screen, quitting, log). Engine is the stand-in's own: it does what Unity's
// scene and player do for a host that has no editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static List<(Collider2D, Collider2D)> touching = new List<(Collider2D, Collider2D)>();

        /// <summary>Empties the scene and sets the device back, for a fresh start.</summary>
        public static void NewScene()
        {
            scene.Clear();
            touching.Clear();
            Input.acceleration = Vector3.zero;
            Screen.sleepTimeout = SleepTimeout.SystemSetting;
            Application.quitting = null;
        }

        /// <summary>Keeps an object out of the running scene, as a prefab asset is.</summary>
        public static GameObject Prefab(GameObject go)
        {
            scene.Remove(go);
            return go;
        }

        /// <summary>
        /// Runs one frame: Start for behaviours not yet started, then FixedUpdate, the contacts and
        /// Update, each for the behaviours of active objects.
        /// </summary>
        public static void Frame()
        {
            foreach (var b in Behaviours().Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Behaviours().Where(b => b.started))
                Call(b, "FixedUpdate");
            Contacts();
            foreach (var b in Behaviours().Where(b => b.started))
                Call(b, "Update");
        }

        static List<MonoBehaviour> Behaviours() =>
            scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<MonoBehaviour>()).ToList();

        internal static List<Collider2D> Colliders() =>
            scene.Where(go => go.activeSelf).SelectMany(go => go.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

        /// <summary>Calls a message by name, private ones too, on a behaviour still active in the scene.</summary>
        static void Call(MonoBehaviour b, string message, params object[] args)
        {
            var go = b.gameObject;
            if (!go.activeSelf || !scene.Contains(go) || !go.components.Contains(b))
                return;
            var method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, args.Select(a => a.GetType()).ToArray(), null);
            try
            {
                method?.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.Log(e.InnerException);
            }
        }

        /// <summary>OnTriggerEnter2D where two colliders start to overlap, OnTriggerExit2D where they stop.</summary>
        static void Contacts()
        {
            var colliders = Colliders();
            var now = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                    if (colliders[i].gameObject != colliders[j].gameObject && colliders[i].Overlaps(colliders[j]))
                        now.Add((colliders[i], colliders[j]));
            var before = touching;
            touching = now;
            foreach (var (a, b) in now.Where(p => !before.Contains(p) && !before.Contains((p.Item2, p.Item1))))
                Tell(a, b, "OnTriggerEnter2D");
            foreach (var (a, b) in before.Where(p => !now.Contains(p) && !now.Contains((p.Item2, p.Item1))))
                Tell(a, b, "OnTriggerExit2D");
        }

        static void Tell(Collider2D a, Collider2D b, string message)
        {
            foreach (var behaviour in a.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, message, b);
            foreach (var behaviour in b.gameObject.components.OfType<MonoBehaviour>().ToList())
                Call(behaviour, message, a);
        }
    }

    public static class Physics2D
    {
        /// <summary>
        /// Puts the enabled colliders of active objects on the mask's layers that overlap the
        /// rectangle a..b into results, and returns their count; later slots are left as they were.
        /// </summary>
        public static int OverlapAreaNonAlloc(Vector2 pointA, Vector2 pointB, Collider2D[] results, int layerMask)
        {
            var min = new Vector2(Math.Min(pointA.x, pointB.x), Math.Min(pointA.y, pointB.y));
            var max = new Vector2(Math.Max(pointA.x, pointB.x), Math.Max(pointA.y, pointB.y));
            int count = 0;
            foreach (var c in Engine.Colliders())
                if (count < results.Length && (layerMask & (1 << c.gameObject.layer)) != 0 && c.Overlaps(min, max))
                    results[count++] = c;
            return count;
        }
    }

    /// <summary>The device: its tilt is set by the host.</summary>
    public static class Input
    {
        public static Vector3 acceleration;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    public static class Screen
    {
        public static int sleepTimeout = SleepTimeout.SystemSetting;
    }

    public static class Application
    {
        /// <summary>The host listens here and ends when the game quits.</summary>
        public static Action quitting;
        public static void Quit() => quitting?.Invoke();
    }

    public static class Time
    {
        public static float deltaTime => 0.02f;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }
}
