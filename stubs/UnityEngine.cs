// Stand-in for the Unity engine, not the engine: only the members that src/ calls, and a frame loop
// (Engine.Frame) that the host drives. No rendering; contacts are plain box overlaps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        internal virtual bool Destroyed => destroyed;

        public static implicit operator bool(Object obj) => obj != null && !obj.Destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var source = (GameObject)original;
            var copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = position;
            foreach (var component in source.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            return copy;
        }

        public static void Destroy(Object obj)
        {
            obj.destroyed = true;
            Engine.Objects.Remove(obj as GameObject);
        }
    }

    public class GameObject : Object
    {
        public string name;
        public string tag = "Untagged";
        public Transform transform = new Transform();
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            Engine.Objects.Add(this);
        }

        public bool activeSelf { get; private set; } = true;
        public GameObject gameObject => this;

        public void SetActive(bool value) => activeSelf = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal override bool Destroyed => gameObject.Destroyed;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public void StartCoroutine(IEnumerator routine) => Engine.Run(this, routine);
    }

    public class Transform
    {
        public Vector3 position;
    }

    public class SerializeField : Attribute { }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public struct Quaternion
    {
        public static Quaternion identity;
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime { get; internal set; }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static float Range(float min, float max) => min + (float)random.NextDouble() * (max - min);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        /// <summary>Set by the host; a Began, Moved or Ended phase lasts one frame.</summary>
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
    }

    public class Camera
    {
        public static Camera main = new Camera();

        public Vector3 ScreenToWorldPoint(Vector3 position) => position;
    }

    public class Rigidbody2D : Component
    {
        public bool isKinematic;

        public void MovePosition(Vector2 position) => transform.position = position;
    }

    public class Collider2D : Component
    {
        public bool isTrigger;
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);

        internal bool Overlaps(Vector2 at, Vector2 otherSize)
        {
            Vector2 p = transform.position;
            return Math.Abs(p.x - at.x) * 2 < size.x + otherSize.x && Math.Abs(p.y - at.y) * 2 < size.y + otherSize.y;
        }
    }

    public class Collision2D
    {
        public GameObject gameObject;
    }

    public static class Physics2D
    {
        public static Collider2D OverlapPoint(Vector2 point) => Engine.Boxes().FirstOrDefault(b => b.Overlaps(point, new Vector2(0, 0)));
    }

    /// <summary>The engine's loop, for the host: the objects of the loaded scene and one frame at a time.</summary>
    public static class Engine
    {
        public static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();
        static float time;

        public static void Frame(float seconds)
        {
            Time.deltaTime = seconds * Time.timeScale;
            time += Time.deltaTime;
            var scripts = Objects.Where(o => o.activeSelf).SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
            foreach (var script in scripts.Where(s => !s.awoken)) { script.awoken = true; Send(script, "Awake"); }
            foreach (var script in scripts.Where(s => !s.started)) { script.started = true; Send(script, "Start"); }
            foreach (var script in scripts.Where(s => s)) Send(script, "Update");
            var due = routines.Where(r => r.due <= time).ToList();
            routines.RemoveAll(due.Contains);
            foreach (var r in due.Where(r => r.owner)) Run(r.owner, r.routine);
            Contacts();
            Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended)
                .Select(t => new Touch { position = t.position, phase = TouchPhase.Stationary }).ToArray();
        }

        internal static IEnumerable<BoxCollider2D> Boxes() =>
            Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();

        internal static void Run(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        static void Contacts()
        {
            var boxes = Boxes().ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    BoxCollider2D a = boxes[i], b = boxes[j];
                    if (!a.Overlaps(b.transform.position, b.size) || !now.Add((a, b)) || touching.Contains((a, b)))
                        continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Send(a.gameObject, "OnTriggerEnter2D", b);
                        Send(b.gameObject, "OnTriggerEnter2D", a);
                    }
                    else if (a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                    {
                        Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = b.gameObject });
                        Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { gameObject = a.gameObject });
                    }
                }
            touching = now;
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (var script in target.components.OfType<MonoBehaviour>().ToList())
                Send(script, message, argument);
        }

        static void Send(MonoBehaviour script, string message, params object[] arguments) =>
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(script, arguments);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex;
        public string name;
    }

    public static class SceneManager
    {
        /// <summary>Set by the host: the build list's scene names, and what lays out a scene's objects.</summary>
        public static string[] buildList = new string[0];
        public static Action<string> builder;
        static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(Array.IndexOf(buildList, sceneName));

        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= buildList.Length)
            {
                Debug.Log("Scene " + sceneBuildIndex + " couldn't be loaded: it is not in the build list");
                return;
            }
            Engine.Objects.ForEach(o => o.destroyed = true);
            Engine.Objects.Clear();
            active = new Scene { buildIndex = sceneBuildIndex, name = buildList[sceneBuildIndex] };
            builder(active.name);
        }
    }
}
