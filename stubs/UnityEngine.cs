// Stand-in for the Unity engine: the members src/ calls, and Engine.Frame, one frame of its loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    internal bool destroyed;

    public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy starts active even if the original is not, while a Unity clone keeps the
        // original's active state.
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, transform = { position = position } };
        original.components.ForEach(component => copy.Add((Component)component.MemberwiseClone()));
        return copy;
    }

    /// <summary>
    /// Unity destroys at the end of the frame; here the object is marked destroyed and leaves
    /// Engine.Objects at once.
    /// </summary>
    public static void Destroy(Object obj)
    {
        obj.destroyed = true;
        Engine.Objects.Remove(obj as GameObject);
    }
}

public class GameObject : Object
{
    public string name, tag;
    public Transform transform = new();
    internal List<Component> components = [];
    internal bool started;

    public GameObject(string name)
    {
        this.name = name;
        Engine.Objects.Add(this);
    }

    public bool activeSelf { get; private set; } = true;
    public void SetActive(bool value) => activeSelf = value;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new() => Add(new T());

    internal T Add<T>(T component) where T : Component
    {
        component.gameObject = this;
        components.Add(component);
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
    public void StartCoroutine(IEnumerator routine) => Engine.Run(gameObject, routine);
}

public class Transform { public Vector3 position; }
public class SerializeField : Attribute { }
public class WaitForSeconds(float seconds) { internal float seconds = seconds; }
public struct Quaternion { public static Quaternion identity; }

public record struct Vector2(float x, float y)
{
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
}

public record struct Vector3(float x, float y, float z)
{
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
}

public static class Time
{
    public static float timeScale = 1;
    public static float deltaTime { get; internal set; }
}

public static class Random
{
    /// <summary>
    /// Unity's float Range can return max; System.Random.NextSingle stays below 1, so here max is
    /// never returned.
    /// </summary>
    public static float Range(float min, float max) => min + System.Random.Shared.NextSingle() * (max - min);
}

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }
public static class Application { public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url); }

public enum TouchPhase { Began, Moved, Stationary, Ended }

public record struct Touch(Vector2 position, TouchPhase phase);

public static class Input
{
    // Set by the host; Began, Moved and Ended last one frame.
    public static Touch[] touches = [];
    public static int touchCount => touches.Length;
    public static Touch GetTouch(int index) => touches[index];
}

public class Camera
{
    public static Camera main = new();
    /// <summary>
    /// Returns the screen point unchanged, unlike Unity, which maps it through the camera's
    /// projection.
    /// </summary>
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

public class Rigidbody2D : Component
{
    public bool isKinematic;
    /// <summary>
    /// The body jumps to the point at once; Unity moves it at the next physics step, and this stub
    /// has no gravity or other physics at all.
    /// </summary>
    public void MovePosition(Vector2 position) => transform.position = position;
}

public class Collider2D : Component { public bool isTrigger; }

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    internal bool Overlaps(Vector2 at, Vector2 other)
    {
        Vector2 p = transform.position;
        return Math.Abs(p.x - at.x) * 2 < size.x + other.x && Math.Abs(p.y - at.y) * 2 < size.y + other.y;
    }
}

public record Collision2D(GameObject gameObject);

public static class Physics2D
{
    public static Collider2D OverlapPoint(Vector2 point) => Engine.Boxes().FirstOrDefault(b => b.Overlaps(point, new Vector2(0, 0)));
}

// For the host: the scene's objects, and one frame of the loop.
public static class Engine
{
    public static readonly List<GameObject> Objects = [];
    static readonly List<(GameObject owner, IEnumerator routine, float due)> routines = [];
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = [];
    static float time;

    public static void Frame(float seconds)
    {
        time += Time.deltaTime = seconds * Time.timeScale;
        var objects = Objects.Where(o => o.activeSelf).ToList();
        foreach (var o in objects.Where(o => !o.started))
        {
            o.started = true;
            Send(o, "Awake");
            Send(o, "Start");
        }
        objects.ForEach(o => Send(o, "Update"));
        var due = routines.Where(r => r.due <= time).ToList();
        routines.RemoveAll(due.Contains);
        foreach (var r in due.Where(r => r.owner))
            Run(r.owner, r.routine);
        var boxes = Boxes();
        var now = boxes.SelectMany((a, i) => boxes.Skip(i + 1).Where(b => a.Overlaps(b.transform.position, b.size)).Select(b => (a, b))).ToHashSet();
        foreach (var (a, b) in now.Except(touching))
        {
            bool trigger = a.isTrigger || b.isTrigger;
            if (trigger || a.GetComponent<Rigidbody2D>() || b.GetComponent<Rigidbody2D>())
                foreach (var (self, other) in new[] { (a, b), (b, a) })
                    Send(self.gameObject, trigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D", trigger ? other : new Collision2D(other.gameObject));
        }
        touching = now;
        Input.touches = Input.touches.Where(t => t.phase != TouchPhase.Ended).Select(t => t with { phase = TouchPhase.Stationary }).ToArray();
    }

    internal static List<BoxCollider2D> Boxes() =>
        Objects.Where(o => o.activeSelf).Select(o => o.GetComponent<BoxCollider2D>()).Where(b => b != null).ToList();

    internal static void Run(GameObject owner, IEnumerator routine)
    {
        if (routine.MoveNext())
            routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
    }

    static void Send(GameObject target, string message, params object[] arguments)
    {
        foreach (var script in target.components.OfType<MonoBehaviour>())
            script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, arguments);
    }
}
