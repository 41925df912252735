// A plain stand-in for the Unity engine (UnityEngine, UnityEngine.UI) and its loop, so that the
// game's scripts build and run without Unity: only the members the scripts call. It draws nothing
// and plays no sound; Engine is the host's loop, which Unity itself would run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<T>().FirstOrDefault();
    }

    public class GameObject : Object
    {
        private bool _active = true;
        internal readonly List<Component> Components = new List<Component>();
        public readonly Transform transform;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.Objects.Add(this);
        }

        public bool activeSelf => _active;
        public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. Unity would also run OnEnable or OnDisable and, on the first
        /// activation, a deferred Awake.
        /// </summary>
        public void SetActive(bool value) => _active = value;
        public T GetComponent<T>() => Components.OfType<T>().FirstOrDefault();

        /// <summary>Adds the component and calls its Awake, as Unity does.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Components.Add(component);
            // Awake runs here even when the object is already hidden, whereas Unity defers it
            // until the object first becomes active in the hierarchy.
            Engine.Call(component, "Awake");
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool Started;
        public static void print(object message) => Console.WriteLine(message);
    }

    /// <summary>Positions are world positions; a child keeps its own when its parent changes or moves.</summary>
    public class Transform : Component, IEnumerable
    {
        private readonly List<Transform> _children = new List<Transform>();
        public Vector3 position;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Transform parent { get; private set; }

        public void SetParent(Transform newParent)
        {
            parent?._children.Remove(this);
            parent = newParent;
            newParent?._children.Add(this);
        }

        public Transform GetChild(int index) => _children[index];
        public IEnumerator GetEnumerator() => _children.GetEnumerator();
    }

    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator /(Vector3 a, float d) => new Vector3(a.x / d, a.y / d, a.z / d);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            var d = target - current;
            var distance = (float)Math.Sqrt(d.x * d.x + d.y * d.y + d.z * d.z);
            return distance <= maxDistanceDelta ? target : current + d / (distance / maxDistanceDelta);
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    }

    public class Sprite : Object { }
    public class Canvas : Component { }
    public class AudioClip : Object { }

    public class AudioSource : Component
    {
        public AudioClip clip;
        public void Play() { }
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 600 here, whereas Unity reports the actual screen height in pixels.
        /// </summary>
        public static int height = 600;
    }

    public static class Time
    {
        public static float fixedDeltaTime = 0.02f;
    }

    /// <summary>
    /// The loop that Unity runs: each fixed step calls Start once before a behaviour's first step,
    /// then FixedUpdate, for the behaviours whose object is active.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Clear() => Objects.Clear();

        public static void Step(int steps = 1)
        {
            for (var i = 0; i < steps; i++)
            {
                var live = Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.Components).OfType<MonoBehaviour>().ToList();
                foreach (var behaviour in live.Where(b => !b.Started))
                {
                    behaviour.Started = true;
                    Call(behaviour, "Start");
                }
                foreach (var behaviour in live.Where(b => b.gameObject.activeInHierarchy))
                    Call(behaviour, "FixedUpdate");
            }
        }

        internal static void Call(Component component, string method)
        {
            var key = (component.GetType(), method);
            if (!_methods.TryGetValue(key, out var info))
                _methods[key] = info = key.Item1.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            info?.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = string.Empty;
    }

    public class Image : Component
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }
}
