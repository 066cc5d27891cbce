// A plain stand-in for the Unity engine, not Unity: just the members that the game's scripts, the
// example and the tests call. The host plays frames with Engine.Frame and feeds Input; objects,
// messages, coroutines, the mouse and box physics behave as the scripts expect of Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name;

    // As in Unity, the object goes at the end of the frame.
    public static void Destroy(Object obj)
    {
        if (obj is GameObject o) Engine.doomed.Add(o);
    }
}

public sealed class GameObject : Object
{
    // The scene's objects, in the order they were made.
    public static readonly List<GameObject> all = new List<GameObject>();
    internal readonly List<Component> components = new List<Component>();
    internal bool destroyed;
    /// <summary>
    /// Any string or null is accepted here, while Unity throws when a tag that is not defined in
    /// the project is set.
    /// </summary>
    public string tag;
    public bool activeSelf { get; private set; } = true;
    public Transform transform { get; }

    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        all.Add(this);
    }

    public bool activeInHierarchy =>
        activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    /// <summary>
    /// Only the flag changes here; no OnEnable or OnDisable is sent, unlike Unity.
    /// </summary>
    public void SetActive(bool value) => activeSelf = value;

    public T AddComponent<T>() where T : Component, new()
    {
        // No Awake is called on the new component here, unlike Unity, which calls it at once for a
        // script added to an active object.
        var component = new T { gameObject = this };
        components.Add(component);
        return component;
    }

    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

    internal void Send(string message, params object[] args)
    {
        foreach (var script in components.OfType<MonoBehaviour>().ToList()) script.Call(message, args);
    }
}

public class Component : Object
{
    public GameObject gameObject { get; internal set; }
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() => gameObject.GetComponent<T>();
    public bool CompareTag(string tag) => gameObject.tag == tag;
}

public class Transform : Component
{
    /// <summary>
    /// This is a plain field: moving a parent leaves its children's positions unchanged here,
    /// unlike Unity.
    /// </summary>
    public Vector3 position;
    public Transform parent;
}

public class Behaviour : Component
{
    public bool enabled = true;
    public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
}

public class MonoBehaviour : Behaviour
{
    internal bool started;

    // Engine messages are found by name, private or public.
    internal object Call(string method, params object[] args) =>
        GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

    public void StartCoroutine(string methodName) => Engine.Run(this, (IEnumerator)Call(methodName));
}

public class WaitForSeconds
{
    internal readonly float seconds;
    public WaitForSeconds(float seconds) => this.seconds = seconds;
}

// The host's side of the engine: one call plays one frame.
public static class Engine
{
    static double time;
    static bool wasHeld;
    static GameObject pressed;
    static readonly List<(MonoBehaviour owner, IEnumerator routine, double at)> coroutines =
        new List<(MonoBehaviour, IEnumerator, double)>();
    internal static readonly List<GameObject> doomed = new List<GameObject>();

    internal static void Run(MonoBehaviour owner, IEnumerator routine)
    {
        // Every yielded value is cast to WaitForSeconds. So a routine that yields null, which
        // Unity treats as waiting one frame, throws here.
        if (routine.MoveNext()) coroutines.Add((owner, routine, time + ((WaitForSeconds)routine.Current).seconds));
    }

    public static void Frame(float deltaTime)
    {
        time += deltaTime;
        var scripts = GameObject.all.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
        foreach (var script in scripts.Where(s => s.isActiveAndEnabled && !s.started))
        {
            script.started = true;
            script.Call("Start");
        }

        if (Input.mouseHeld && !wasHeld)
        {
            Vector2 point = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            pressed = Physics2D.Colliders().FirstOrDefault(c => c.Overlaps(point, default))?.gameObject;
            pressed?.Send("OnMouseDown");
        }
        else if (Input.mouseHeld) pressed?.Send("OnMouseDrag");
        else if (wasHeld) pressed?.Send("OnMouseUp");
        wasHeld = Input.mouseHeld;

        foreach (var script in scripts.Where(s => s.isActiveAndEnabled && s.started)) script.Call("Update");

        foreach (var c in coroutines.ToList())
        {
            if (c.owner.gameObject.activeInHierarchy && time < c.at) continue;
            coroutines.Remove(c);
            if (c.owner.gameObject.activeInHierarchy) Run(c.owner, c.routine);
        }

        foreach (var o in doomed)
        {
            o.destroyed = true;
            GameObject.all.Remove(o);
        }
        doomed.Clear();
    }
}

public static class Input
{
    // Set by the host.
    public static Vector3 mousePosition;
    public static bool mouseHeld;
}

// Maps a screen point to the same world point.
public class Camera
{
    public static readonly Camera main = new Camera();
    public Vector3 ScreenToWorldPoint(Vector3 position) => position;
}

// An axis-aligned box around the object's position.
public class Collider2D : Behaviour
{
    public Vector2 size = new Vector2(1, 1);
    public bool isTrigger;

    // Whether a box of the given size at center overlaps this one; touching is no overlap.
    internal bool Overlaps(Vector2 center, Vector2 otherSize) =>
        Math.Abs(center.x - transform.position.x) * 2 < size.x + otherSize.x - 1e-4f &&
        Math.Abs(center.y - transform.position.y) * 2 < size.y + otherSize.y - 1e-4f;
}

public class Collision2D { }

public struct RaycastHit2D
{
    public Vector2 point, normal;
    public Collider2D collider;
    public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
}

public static class Physics2D
{
    internal static IEnumerable<Collider2D> Colliders() => GameObject.all.Where(o => o.activeInHierarchy)
        .SelectMany(o => o.components.OfType<Collider2D>()).Where(c => c.enabled).ToList();

    public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
    {
        direction = direction.normalized;
        var hit = new RaycastHit2D();
        foreach (var c in Colliders())
        {
            Vector2 low = (Vector2)c.transform.position - c.size * 0.5f, high = low + c.size;
            float x1 = (low.x - origin.x) / direction.x, x2 = (high.x - origin.x) / direction.x;
            float y1 = (low.y - origin.y) / direction.y, y2 = (high.y - origin.y) / direction.y;
            float nearX = Math.Min(x1, x2), nearY = Math.Min(y1, y2), enter = Math.Max(nearX, nearY);
            // A box that holds the origin gives enter below zero and is skipped here, whereas
            // Unity by default reports a collider at the origin as hit.
            if (enter < 0 || enter > distance || enter > Math.Min(Math.Max(x1, x2), Math.Max(y1, y2))) continue;
            distance = enter;
            hit.collider = c;
            hit.point = origin + direction * enter;
            hit.normal = nearX > nearY ? new Vector2(-Math.Sign(direction.x), 0) : new Vector2(0, -Math.Sign(direction.y));
        }
        return hit;
    }
}

public enum RigidbodyType2D { Dynamic, Kinematic, Static }

public enum RigidbodyConstraints2D { None }

public class Rigidbody2D : Component
{
    public RigidbodyType2D bodyType;
    public RigidbodyConstraints2D constraints;
    public bool isKinematic { set => bodyType = value ? RigidbodyType2D.Kinematic : RigidbodyType2D.Dynamic; }

    // Moves unless the box would overlap a solid one; triggers are told once on entering.
    public void MovePosition(Vector2 position)
    {
        var own = GetComponent<Collider2D>();
        Vector2 from = transform.position;
        var others = Physics2D.Colliders().Where(c => c != own).ToList();
        // The move happens at once, and a solid overlap stops even a kinematic body. Unity instead
        // applies MovePosition in the next physics step and does not stop a kinematic body at
        // colliders.
        var solid = others.FirstOrDefault(c => !c.isTrigger && !own.isTrigger && c.Overlaps(position, own.size));
        if (solid != null)
        {
            gameObject.Send("OnCollisionEnter2D", new Collision2D());
            solid.gameObject.Send("OnCollisionEnter2D", new Collision2D());
            return;
        }
        transform.position = position;
        foreach (var c in others.Where(c => c.Overlaps(position, own.size) && !c.Overlaps(from, own.size)))
        {
            gameObject.Send("OnTriggerEnter2D", c);
            c.gameObject.Send("OnTriggerEnter2D", own);
        }
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) => (this.x, this.y) = (x, y);

    public Vector2 normalized => this * (float)(1 / Math.Max(Math.Sqrt(x * x + y * y), 1e-9));

    public static Vector2 Reflect(Vector2 inDirection, Vector2 inNormal) =>
        inDirection - inNormal * (2 * (inDirection.x * inNormal.x + inDirection.y * inNormal.y));

    public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
    public static Vector2 operator -(Vector2 a, Vector2 b) => new Vector2(a.x - b.x, a.y - b.y);
    public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
    public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) => (this.x, this.y, this.z) = (x, y, z);
}

public static class Mathf
{
    public static int RoundToInt(float f) => (int)Math.Round(f);
}

public static class Random
{
    static readonly System.Random random = new System.Random();
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public class LineRenderer : Behaviour
{
    Vector3[] positions = new Vector3[0];
    public int positionCount { get => positions.Length; set => Array.Resize(ref positions, value); }
    public void SetPositions(Vector3[] positions) =>
        Array.Copy(positions, this.positions, Math.Min(positions.Length, positionCount));
    public Vector3 GetPosition(int index) => positions[index];
}

public class SpriteRenderer : Component
{
    public Sprite sprite;
    public string sortingLayerName;
    public int sortingOrder;
}

public class Sprite : Object { }

public class Animator : Behaviour { }

public class SerializeField : Attribute { }

public class RequireComponent : Attribute
{
    public RequireComponent(Type requiredComponent) { }
}

public static class Application
{
    public static event Action quitting;
    public static void Quit() => quitting?.Invoke();
}
