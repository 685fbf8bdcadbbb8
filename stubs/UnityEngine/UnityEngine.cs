// Stand-in for the Unity engine: the types and members that src/ calls, and the frame the host runs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine;

public class Object
{
    public string name;
    /// <summary>
    /// This stub casts the argument to GameObject, so destroying a component throws
    /// InvalidCastException, whereas Unity's Destroy on a component removes just that component.
    /// </summary>
    public static void Destroy(Object obj) { Engine.destroyed.Add((GameObject)obj); }

    // Copies the object and its components; fields that pointed at the original or its parts point at the copy's.
    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
        // The copy starts active even from an inactive original, whereas Unity's clone keeps the
        // original's active state; only the original's own components are copied, not its child
        // objects, which Unity clones too.
        var copy = new GameObject(original.name + "(Clone)") { tag = original.tag, layer = original.layer };
        copy.transform.localPosition = position;
        copy.transform.localRotation = rotation;
        foreach (var c in original.components.Skip(1))
        {
            var k = (Component)c.MemberwiseClone();
            k.gameObject = copy;
            if (k is Animator a) a.values = new Dictionary<string, float>(a.values);
            copy.components.Add(k);
        }
        foreach (var k in copy.components)
            foreach (var f in k.GetType().GetFields(Engine.All))
            {
                var v = f.GetValue(k);
                if (v == original) f.SetValue(k, copy);
                else if (v is Component o && o.gameObject == original) f.SetValue(k, copy.components[original.components.IndexOf(o)]);
            }
        return copy;
    }
}

public class GameObject : Object
{
    public string tag = "Untagged";
    public int layer;
    public bool activeSelf = true;
    internal List<Component> components = new();
    public GameObject(string name)
    {
        this.name = name;
        components.Add(new Transform { gameObject = this });
        Engine.objects.Add(this);
    }
    public Transform transform => (Transform)components[0];
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    /// <summary>
    /// Only the flag changes here; Unity would also send OnEnable or OnDisable.
    /// </summary>
    public void SetActive(bool value) { activeSelf = value; }
    public bool CompareTag(string tag) => this.tag == tag;
    public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
    public T AddComponent<T>() where T : Component, new()
    {
        var c = new T { gameObject = this };
        components.Add(c);
        return c;
    }
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
}

public class Transform : Component
{
    public Transform parent;
    public Vector3 localPosition;
    public Quaternion localRotation = Quaternion.Euler(0, 0, 0);
    public Vector3 position => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
    public Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
    public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    public void Translate(Vector3 translation) { localPosition = localPosition + localRotation * translation; }
    public void Rotate(float x, float y, float z) { localRotation = localRotation * Quaternion.Euler(x, y, z); }
}

public class MonoBehaviour : Component
{
    internal bool started;
    public void Invoke(string methodName, float time) { InvokeRepeating(methodName, time, 0); }
    public void InvokeRepeating(string methodName, float time, float repeatRate) =>
        Engine.invokes.Add(new Engine.Call { target = this, method = methodName, due = Time.time + time, repeat = repeatRate });
}

// The host's side: the scene's objects and one frame of 1/50 s, scaled by Time.timeScale.
public static class Engine
{
    internal class Call { public MonoBehaviour target; public string method; public double due; public float repeat; }
    internal const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    public static List<GameObject> objects = new();
    internal static List<GameObject> destroyed = new();
    internal static List<Call> invokes = new();
    static HashSet<(Collider, Collider)> touching = new();

    public static void Load(string scene)
    {
        objects.Clear();
        invokes.Clear();
        touching.Clear();
        Console.WriteLine("scene loaded: " + scene);
        SceneManager.scenes[scene]();
    }

    public static void Frame()
    {
        Time.time += Time.deltaTime;
        foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; Send(b, "Start"); }
        Move();
        Contacts();
        foreach (var b in Behaviours().Where(b => b.started)) Send(b, "Update");
        foreach (var c in invokes.Where(c => c.due <= Time.time + 0.001f).ToList())
        {
            if (c.repeat > 0) c.due += c.repeat; else invokes.Remove(c);
            Send(c.target, c.method);
        }
        objects.RemoveAll(destroyed.Contains);
        invokes.RemoveAll(c => destroyed.Contains(c.target.gameObject));
        destroyed.Clear();
        if (SceneManager.pending != null) { Load(SceneManager.pending); SceneManager.pending = null; }
        Input.before = new HashSet<string>(Input.held);
    }

    // Each is looked at as it comes, so one made inactive earlier in the frame is passed over.
    static IEnumerable<MonoBehaviour> Behaviours() =>
        objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToList().Where(b => b.gameObject.activeInHierarchy);

    internal static List<Collider> Colliders() =>
        objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Collider>()).Where(c => c != null).ToList();

    static void Send(MonoBehaviour b, string message, params object[] args) =>
        b.GetType().GetMethod(message, All)?.Invoke(b, args.Length == 0 ? null : args);

    static void Send(Collider to, string message, object arg)
    {
        foreach (var b in to.gameObject.components.OfType<MonoBehaviour>().ToList()) Send(b, message, arg);
    }

    // How far two boxes overlap on each axis: zero is touching, below zero apart.
    static float[] Overlap(Collider a, Collider b)
    {
        Vector3 d = a.transform.position - b.transform.position, s = (a.size + b.size) * 0.5f;
        return new[] { s.x - Math.Abs(d.x), s.y - Math.Abs(d.y), s.z - Math.Abs(d.z) };
    }

    // Agents walk to their destination; bodies fall and are pushed out of solid boxes along the least overlap.
    static void Move()
    {
        float dt = Time.deltaTime;
        foreach (var o in objects.Where(o => o.activeInHierarchy).ToList())
        {
            var t = o.transform;
            var agent = o.GetComponent<NavMeshAgent>();
            if (agent != null && agent.going)
            {
                var d = agent.destination - t.localPosition;
                d.y = 0;
                t.localPosition = t.localPosition + d * Math.Min(1, agent.speed * dt / Math.Max(d.magnitude, 1e-6f));
            }
            var rb = o.GetComponent<Rigidbody>();
            if (rb == null) continue;
            rb.velocity.y -= 9.81f * dt;
            t.localPosition = t.localPosition + rb.velocity * dt;
            var me = o.GetComponent<Collider>();
            foreach (var c in Colliders().Where(c => c != me && !c.isTrigger && !me.isTrigger))
            {
                var over = Overlap(me, c);
                int axis = Array.IndexOf(over, over.Min());
                var d = t.position - c.transform.position;
                float push = new[] { d.x, d.y, d.z }[axis] >= 0 ? over[axis] : -over[axis];
                if (over[axis] <= 0) continue;
                if (axis == 0) { t.localPosition.x += push; rb.velocity.x = 0; }
                else if (axis == 1) { t.localPosition.y += push; rb.velocity.y = 0; }
                else { t.localPosition.z += push; rb.velocity.z = 0; }
            }
        }
    }

    static void Contacts()
    {
        var cs = Colliders();
        HashSet<(Collider, Collider)> next = new();
        for (int i = 0; i < cs.Count; i++)
            for (int j = i + 1; j < cs.Count; j++)
            {
                Collider a = cs[i], b = cs[j];
                if (Overlap(a, b).Min() < -0.001f) continue;
                next.Add((a, b));
                bool was = touching.Contains((a, b));
                // Trigger pairs get only OnTriggerEnter here, while Unity also sends OnTriggerStay
                // and OnTriggerExit; no OnCollisionExit is sent either, and any two overlapping
                // boxes report, where Unity needs a Rigidbody on one of them.
                if (a.isTrigger || b.isTrigger)
                {
                    if (!was) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
                    continue;
                }
                string message = was ? "OnCollisionStay" : "OnCollisionEnter";
                Send(a, message, new Collision { gameObject = b.gameObject });
                Send(b, message, new Collision { gameObject = a.gameObject });
            }
        touching = next;
    }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
    public static Vector3 up => new Vector3(0, 1, 0);
    public float magnitude => (float)Math.Sqrt(x * x + y * y + z * z);
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:F2}, {y:F2}, {z:F2})";
}

public struct Quaternion
{
    public float x, y, z, w;
    public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
    // Degrees: turns about z, then x, then y.
    public static Quaternion Euler(float x, float y, float z) => Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1);
    static Quaternion Axis(float degrees, float ax, float ay, float az)
    {
        float s = (float)Math.Sin(degrees * Math.PI / 360);
        return new Quaternion(ax * s, ay * s, az * s, (float)Math.Cos(degrees * Math.PI / 360));
    }
    public static Quaternion operator *(Quaternion a, Quaternion b) => new Quaternion(
        a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y,
        a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
        a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w,
        a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
    public static Vector3 operator *(Quaternion q, Vector3 v)
    {
        var u = new Vector3(q.x, q.y, q.z);
        var t = Cross(u, v) * 2;
        return v + t * q.w + Cross(u, t);
    }
    static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
}

public static class Mathf { public static float Clamp(float value, float min, float max) => Math.Min(Math.Max(value, min), max); }

public static class Random
{
    /// <summary>
    /// The fixed seed makes every run draw the same numbers, while Unity seeds its generator
    /// differently on each start.
    /// </summary>
    static System.Random random = new System.Random(1);
    public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
}

public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

public enum KeyCode { Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, LeftShift, LeftControl, Escape }

// Keys and buttons held (by name) and axes, set by the host for each frame.
public static class Input
{
    public static HashSet<string> held = new(), before = new();
    public static Dictionary<string, float> axes = new();
    /// <summary>
    /// Axes come back raw, exactly as set for the line, with none of the smoothing Unity applies to
    /// keyboard axes.
    /// </summary>
    public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0;
    public static bool GetButtonDown(string buttonName) => held.Contains(buttonName) && !before.Contains(buttonName);
    public static bool GetKeyDown(KeyCode key) => GetButtonDown(key.ToString());
    public static bool GetKey(KeyCode key) => held.Contains(key.ToString());
}

public static class Time
{
    public static double time;
    public static float timeScale = 1;
    /// <summary>
    /// Every frame lasts 0.02 s scaled by timeScale, so a timeScale of 0 stops all movement;
    /// Unity's deltaTime follows the real frame time.
    /// </summary>
    public static float deltaTime => 0.02f * timeScale;
}

public enum CursorLockMode { None, Locked }
public static class Cursor { public static CursorLockMode lockState; }

public enum ForceMode { Impulse }
public class Rigidbody : Component
{
    public Vector3 velocity;
    // An impulse on a body of mass 1.
    public void AddForce(Vector3 force, ForceMode mode) { velocity = velocity + force; }
}

// A box of this size round its object's position, turned with nothing.
public class Collider : Component
{
    public bool isTrigger;
    public Vector3 size = new Vector3(1, 1, 1);
}

public class Collision { public GameObject gameObject; }

public struct LayerMask { public int value; }

public static class Physics
{
    public static Collider[] OverlapSphere(Vector3 position, float radius, LayerMask layerMask) => Engine.Colliders()
        .Where(c => (layerMask.value & 1 << c.gameObject.layer) != 0 && Outside(c, position).magnitude <= radius).ToArray();

    static Vector3 Outside(Collider c, Vector3 p)
    {
        var d = p - c.transform.position;
        return new Vector3(Math.Max(Math.Abs(d.x) - c.size.x / 2, 0), Math.Max(Math.Abs(d.y) - c.size.y / 2, 0), Math.Max(Math.Abs(d.z) - c.size.z / 2, 0));
    }
}

public class Animator : Component
{
    internal Dictionary<string, float> values = new();
    public void SetBool(string name, bool value) { values[name] = value ? 1 : 0; }
    public bool GetBool(string name) => GetFloat(name) != 0;
    public void SetFloat(string name, float value) { values[name] = value; }
    public float GetFloat(string name) => values.TryGetValue(name, out var v) ? v : 0;
}

public class AudioSource : Component
{
    public float volume = 1;
    public bool isPlaying;
    public void Play() { isPlaying = true; Console.WriteLine("sound plays: " + gameObject.name); }
    public void Stop()
    {
        if (isPlaying) Console.WriteLine("sound stops: " + gameObject.name);
        isPlaying = false;
    }
}

public static class AudioListener { public static bool pause; }

public class ParticleSystem : Component { public void Play() { Console.WriteLine("particles play: " + gameObject.name); } }

public class Material : Object { public Material(string name) { this.name = name; } }

public static class RenderSettings
{
    public static Material skybox;
    public static float ambientIntensity = 1;
}

public static class Application
{
    public static bool hasQuit;
    public static void Quit() { hasQuit = true; Console.WriteLine("quit"); }
}

public class SerializeField : Attribute { }
