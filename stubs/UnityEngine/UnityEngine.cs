// Stand-in for the Unity engine: the members that src/ and example/ call, and the scene with its frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public static class Engine
{
    public static List<GameObject> objects = new();
    internal static List<Object> destroyed = new();
    static List<(IEnumerator routine, float until)> waiting = new();
    static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new();

    public static void NewScene()
    {
        objects.Clear();
        waiting.Clear();
        touching.Clear();
        Input.axes.Clear();
        Time.time = 0;
    }

    public static void Run(float seconds)
    {
        for (int i = 0; i < Math.Round(seconds / Time.deltaTime); i++)
        {
            Frame();
        }
    }

    public static void Frame()
    {
        foreach (MonoBehaviour behaviour in All<MonoBehaviour>().Where(b => !b.started))
        {
            behaviour.started = true;
            Call(behaviour, "Start");
        }
        All<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "FixedUpdate"));
        Physics();
        All<MonoBehaviour>().ForEach(behaviour => Call(behaviour, "Update"));
        foreach (var wait in waiting.Where(w => Time.time >= w.until).ToList())
        {
            waiting.Remove(wait);
            Resume(wait.routine);
        }
        destroyed.ForEach(Remove);
        destroyed.Clear();
        Input.pressed.Clear();
        Time.time += Time.deltaTime;
    }

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext())
        {
            waiting.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }
    }

    static List<T> All<T>() => objects.SelectMany(o => o.components).OfType<T>().ToList();

    static void Call(MonoBehaviour behaviour, string message, params object[] args)
    {
        behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(behaviour, args);
    }

    static void Send(BoxCollider2D a, BoxCollider2D b, string message)
    {
        foreach (var (target, other) in new[] { (a, b), (b, a) })
        {
            object arg = message == "OnCollisionEnter2D" ? new Collision2D { transform = other.transform } : other;
            target.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(behaviour => Call(behaviour, message, arg));
        }
    }

    static void Physics()
    {
        foreach (Rigidbody body in All<Rigidbody>())
        {
            body.fallSpeed += 9.81f * Time.deltaTime;
            body.transform.position -= new Vector3(0, body.fallSpeed * Time.deltaTime, 0);
        }
        List<BoxCollider2D> boxes = All<BoxCollider2D>();
        HashSet<(BoxCollider2D, BoxCollider2D)> now = new();
        for (int i = 0; i < boxes.Count; i++)
        {
            foreach (BoxCollider2D b in boxes.Skip(i + 1).Where(boxes[i].Overlaps))
            {
                BoxCollider2D a = boxes[i];
                bool trigger = a.isTrigger || b.isTrigger;
                // Triggers get OnTriggerStay2D on every overlapping frame, the first included, and
                // never OnTriggerEnter2D, which Unity sends when an overlap begins.
                if (trigger || !touching.Contains((a, b)))
                {
                    Send(a, b, trigger ? "OnTriggerStay2D" : "OnCollisionEnter2D");
                }
                now.Add((a, b));
            }
        }
        foreach (var (a, b) in touching.Except(now).Where(pair => pair.Item1.isTrigger || pair.Item2.isTrigger))
        {
            Send(a, b, "OnTriggerExit2D");
        }
        touching = now;
    }

    static void Remove(Object obj)
    {
        if (obj is Component component)
        {
            component.gameObject.components.Remove(component);
            return;
        }
        objects.RemoveAll(o => Below(o.transform, (GameObject)obj));
    }

    static bool Below(Transform transform, GameObject top) => transform != null && (transform.gameObject == top || Below(transform.parent, top));
}

public static class Time
{
    /// <summary>
    /// Fixed at 0.02 in this stub; in Unity it is the measured length of the last frame.
    /// </summary>
    public static float deltaTime => 0.02f;
    public static float time { get; internal set; }
}

public static class Input
{
    public static HashSet<string> pressed = new();
    public static Dictionary<string, float> axes = new();

    /// <summary>
    /// Unknown buttons and axes give false and 0 here; Unity throws for names not set up in its
    /// input manager.
    /// </summary>
    public static bool GetButtonDown(string buttonName) => pressed.Contains(buttonName);
    public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
}

public static class Random
{
    static System.Random generator = new System.Random();

    public static int Range(int min, int max) => generator.Next(min, max);

    public static Vector2 insideUnitCircle
    {
        get
        {
            double angle = generator.NextDouble() * 2 * Math.PI, radius = Math.Sqrt(generator.NextDouble());
            return new Vector2((float)(radius * Math.Cos(angle)), (float)(radius * Math.Sin(angle)));
        }
    }
}

public static class Debug
{
    public static void Log(object message) => Console.Error.WriteLine(message);
}

public class Object
{
    public string name;

    /// <summary>
    /// Copies only the object's own components as shallow member copies, not its children or scale,
    /// while Unity copies the whole hierarchy.
    /// </summary>
    public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
    {
        GameObject source = original as GameObject ?? ((Component)original).gameObject;
        GameObject clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
        clone.transform.position = position;
        clone.transform.rotation = rotation;
        foreach (Component component in source.components)
        {
            Component copy = (Component)component.MemberwiseClone();
            copy.gameObject = clone;
            clone.components.Add(copy);
        }
        return original is Transform ? clone.transform : clone;
    }

    public static void Destroy(Object obj) => Engine.destroyed.Add(obj);
    public static void DestroyObject(Object obj) => Destroy(obj);
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public Transform transform;
    internal List<Component> components = new();

    public GameObject(string name)
    {
        this.name = name;
        transform = new Transform { gameObject = this };
        Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.tag == tag);

    public T AddComponent<T>() where T : Component, new()
    {
        T component = new T { gameObject = this };
        components.Add(component);
        return component;
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public new string name => gameObject.name;
    public string tag => gameObject.tag;
    public T GetComponent<T>() => gameObject.GetComponent<T>();

    public T GetComponentInParent<T>()
    {
        T found = GetComponent<T>();
        return found != null || transform.parent == null ? found : transform.parent.GetComponentInParent<T>();
    }
}

public class Transform : Component
{
    public Vector3 localPosition;
    public Vector3 localScale = new Vector3(1, 1, 1);
    public Quaternion rotation = Quaternion.identity;

    public Transform parent { get; private set; }

    /// <summary>
    /// Adds the parent's position only, ignoring its rotation and scale, which Unity applies.
    /// </summary>
    public Vector3 position
    {
        get => parent == null ? localPosition : parent.position + localPosition;
        set => localPosition = parent == null ? value : value - parent.position;
    }

    public void SetParent(Transform newParent)
    {
        Vector3 world = position;
        parent = newParent;
        position = world;
    }
}

public class MonoBehaviour : Component
{
    internal bool started;

    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class WaitForSeconds
{
    internal float seconds;

    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

public class Collider2D : Component
{
    public bool isTrigger;
    public Vector2 offset;
}

public class BoxCollider2D : Collider2D
{
    public Vector2 size = new Vector2(1, 1);

    /// <summary>
    /// Boxes are compared unrotated, rotation moving only the offset; Unity's BoxCollider2D turns
    /// the box itself.
    /// </summary>
    internal bool Overlaps(BoxCollider2D other)
    {
        Vector3 distance = Center() - other.Center(), extent = Extent() + other.Extent();
        return Math.Abs(distance.x) * 2 < extent.x && Math.Abs(distance.y) * 2 < extent.y;
    }

    Vector3 Center()
    {
        Quaternion r = transform.rotation;
        float x = offset.x * transform.localScale.x, y = offset.y * transform.localScale.y, cos = r.w * r.w - r.z * r.z, sin = 2 * r.w * r.z;
        return transform.position + new Vector3(x * cos - y * sin, x * sin + y * cos, 0);
    }

    Vector3 Extent() => new Vector3(Math.Abs(size.x * transform.localScale.x), Math.Abs(size.y * transform.localScale.y), 0);
}

public class Collision2D
{
    public Transform transform;
}

public class Rigidbody : Component
{
    internal float fallSpeed;
}

public class Animator : Component
{
}

public class AudioClip : Object
{
    public float length;
}

public class AudioSource : Component
{
    public AudioClip clip;
    float end;

    public bool isPlaying => Time.time < end;
    public void Play() => end = Time.time + clip.length;
}

public struct Vector2
{
    public float x, y;

    public Vector2(float x, float y) => (this.x, this.y) = (x, y);
    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;

    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
    public static Vector3 right => new Vector3(1, 0, 0);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    static double Dot(Vector3 a, Vector3 b) => a.x * b.x + a.y * b.y + a.z * b.z;

    public static float Angle(Vector3 from, Vector3 to) => (float)(Math.Acos(Math.Clamp(Dot(from, to) / Math.Sqrt(Dot(from, from) * Dot(to, to)), -1, 1)) * 180 / Math.PI);
}

public struct Quaternion
{
    public float x, y, z, w;

    public Quaternion(float x, float y, float z, float w) => (this.x, this.y, this.z, this.w) = (x, y, z, w);
    public static Quaternion identity => new Quaternion(0, 0, 0, 1);
    /// <summary>
    /// Ignores x and y, unlike Unity, which rotates about all three axes.
    /// </summary>
    public static Quaternion Euler(float x, float y, float z) => new Quaternion(0, 0, (float)Math.Sin(z * Math.PI / 360), (float)Math.Cos(z * Math.PI / 360));
}
