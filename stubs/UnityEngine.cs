// A plain stand-in for the Unity engine: no renderer, no sound device; Engine.Frame runs the frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

public class Object
{
    public string name = "";
    internal bool destroyed;
    public static implicit operator bool(Object o) => o != null && !o.destroyed;
    public static void Destroy(Object o)
    {
        // Removal happens at once, unlike Unity, which destroys objects after the current frame's
        // updates.
        if (o is Component c) c.gameObject.components.Remove(c);
        o.destroyed = true;
    }
    public static T[] FindObjectsOfType<T>() => Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
}

public class Component : Object
{
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public GUITexture guiTexture => gameObject.guiTexture;
    public Renderer renderer => gameObject.renderer;
    public AudioSource audio => GetComponent<AudioSource>();
    public T GetComponent<T>() => gameObject.GetComponent<T>();
}

public class Behaviour : Component { public bool enabled = true; }

public class MonoBehaviour : Behaviour
{
    internal bool awoken, started;
    /// <summary>
    /// Routines here belong to no behaviour, so destroying or disabling it does not stop them,
    /// unlike Unity; only a level load clears them.
    /// </summary>
    public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
}

public class Transform : Component { public Vector3 position, localScale = new Vector3(1, 1, 1); public Transform parent; }

public class GameObject : Object
{
    internal readonly List<Component> components = new List<Component>();
    public int layer;
    public bool activeSelf { get; private set; } = true;
    public Transform transform;
    public GameObject() : this("New Game Object") { }
    public GameObject(string name)
    {
        this.name = name;
        transform = AddComponent<Transform>();
        Engine.objects.Add(this);
    }
    internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
    public GUITexture guiTexture => GetComponent<GUITexture>();
    public Renderer renderer => GetComponent<Renderer>();
    public T AddComponent<T>() where T : Component, new()
    {
        T c = new T { gameObject = this, name = name };
        components.Add(c);
        return c;
    }
    public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    public void SetActive(bool value) => activeSelf = value;
    public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    public void SendMessage(string methodName, params object[] args)
    {
        foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList())
            b.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, args.Select(a => a.GetType()).ToArray())?.Invoke(b, args);
    }
}

public struct Vector2
{
    public float x, y;
    public Vector2(float x, float y) { this.x = x; this.y = y; }
}

public struct Vector3
{
    public float x, y, z;
    public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    public static Vector3 forward => new Vector3(0, 0, 1);
    public float magnitude => Mathf.Sqrt(x * x + y * y + z * z);
    public float this[int i] => i == 0 ? x : i == 1 ? y : z;
    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => a + -b;
    public static Vector3 operator -(Vector3 a) => a * -1f;
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public static Color clear => new Color(0, 0, 0, 0);
    public static Color black => new Color(0, 0, 0, 1);
    public static Color white => new Color(1, 1, 1, 1);
    public static Color Lerp(Color x, Color y, float t) => new Color(Mathf.Lerp(x.r, y.r, t), Mathf.Lerp(x.g, y.g, t), Mathf.Lerp(x.b, y.b, t), Mathf.Lerp(x.a, y.a, t));
}

public struct Rect
{
    public float x, y, width, height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

public struct Bounds
{
    public Vector3 center, size;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    public Vector3 min => center - size * 0.5f;
    public Vector3 max => center + size * 0.5f;
    public bool Intersects(Bounds o)
    {
        Bounds me = this;
        return Enumerable.Range(0, 3).All(i => me.min[i] <= o.max[i] && me.max[i] >= o.min[i]);
    }
}

public static class Mathf
{
    public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);
    public static float Sqrt(float f) => (float)Math.Sqrt(f);
}

public static class Random { public static int Range(int min, int max) => System.Random.Shared.Next(min, max); }

public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

public static class Time
{
    public static float time { get; internal set; }
    /// <summary>
    /// Fixed at 1/60 s, unlike Unity, where it is each frame's real duration.
    /// </summary>
    public static float deltaTime => 1f / 60f;
}

public static class Screen
{
    /// <summary>
    /// Fixed at 1024 by 768, unlike Unity, where it is the window's size.
    /// </summary>
    public static int width => 1024;
    public static int height => 768;
}

public enum KeyCode { None, Backspace, Tab, Return, Escape, Space, UpArrow, DownArrow, RightArrow, LeftArrow, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

public static class Input
{
    internal static HashSet<KeyCode> held = new HashSet<KeyCode>(), last = held;
    public static bool GetKey(KeyCode key) => held.Contains(key);
    public static bool GetKeyDown(KeyCode key) => held.Contains(key) && !last.Contains(key);
    public static bool GetKeyUp(KeyCode key) => !held.Contains(key) && last.Contains(key);
    public static bool anyKey => held.Count > 0;
    public static bool anyKeyDown => held.Except(last).Any();
    // Unsmoothed, from the arrows and Space alone.
    public static float GetAxis(string axisName) => axisName == "Jump" ? (GetKey(KeyCode.Space) ? 1 : 0) : (GetKey(KeyCode.RightArrow) ? 1 : 0) - (GetKey(KeyCode.LeftArrow) ? 1 : 0);
}

public static class Application
{
    public static int loadedLevel { get; internal set; } = -1;
    public static string loadedLevelName => loadedLevel < 0 ? "" : Engine.Levels[loadedLevel].name;
    public static bool isLoadingLevel => Engine.pending >= 0;
    public static void LoadLevel(string name) => Load(Engine.Levels.FindIndex(l => l.name == name), "'" + name + "'");
    public static void LoadLevel(int index) => Load(index, index.ToString());
    static void Load(int index, string level)
    {
        if (index >= 0 && index < Engine.Levels.Count) Engine.pending = index;
        else Debug.Log("Level " + level + " couldn't be loaded because it has not been added to the build settings.");
    }
}

public static class LayerMask
{
    static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI", null, null, "Layer 1", "Layer 2" };
    public static int NameToLayer(string layerName) => Array.IndexOf(layers, layerName);
}

public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

public class Camera : Behaviour
{
    public float orthographicSize = 5f;
    /// <summary>
    /// The first active camera, unlike Unity, which looks for the camera tagged MainCamera.
    /// </summary>
    public static Camera main => FindObjectsOfType<Camera>().FirstOrDefault();
    public Vector3 WorldToScreenPoint(Vector3 p)
    {
        // Always an orthographic mapping that ignores rotation, unlike Unity, which follows the
        // camera's projection.
        Vector3 d = p - transform.position;
        float pixels = Screen.height / 2f / orthographicSize;
        return new Vector3(Screen.width / 2f + d.x * pixels, Screen.height / 2f + d.y * pixels, d.z);
    }
}

// material is sharedMaterial itself: no copy is made.
public class Renderer : Component
{
    public Material sharedMaterial = new Material();
    public Material material => sharedMaterial;
}

public class Material { public Color color = Color.white; public Texture mainTexture; }

public class SpriteRenderer : Renderer
{
    public Sprite sprite;
    public Color color = Color.white;
    public int sortingOrder;
}

public class Sprite : Object { public Bounds bounds; }

public class Texture : Object { public int width, height; }

public class Texture2D : Texture
{
    readonly Color[] pixels;
    public Texture2D(int width, int height) { this.width = width; this.height = height; pixels = new Color[width * height]; }
    public Color GetPixel(int x, int y) => pixels[Math.Clamp(y, 0, height - 1) * width + Math.Clamp(x, 0, width - 1)];
    public void SetPixel(int x, int y, Color color) => pixels[y * width + x] = color;
}

public class GUITexture : Behaviour
{
    public Texture texture;
    public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
    public Rect pixelInset;
}

// A box of the given size around the object's position, not turned or scaled.
public class Collider : Component
{
    public Vector3 size = new Vector3(1, 1, 1);
    public bool isTrigger;
    public Bounds bounds => new Bounds(transform.position, size);
}

public class MeshCollider : Collider { }

public struct RaycastHit { public Collider collider; public Vector2 textureCoord; }

public struct RaycastHit2D { public Vector2 normal; }

public static class Physics
{
    public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
    {
        hitInfo = new RaycastHit();
        float nearest = float.MaxValue;
        foreach (Collider c in Object.FindObjectsOfType<Collider>())
        {
            Bounds b = c.bounds;
            float enter = 0f, exit = float.MaxValue;
            int face = -1;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0f)
                {
                    if (origin[i] < b.min[i] || origin[i] > b.max[i]) enter = float.PositiveInfinity;
                    continue;
                }
                float t0 = (b.min[i] - origin[i]) / direction[i], t1 = (b.max[i] - origin[i]) / direction[i];
                if (t0 > t1) (t0, t1) = (t1, t0);
                if (t0 > enter) { enter = t0; face = i; }
                exit = Math.Min(exit, t1);
            }
            if (face < 0 || enter > exit || enter >= nearest) continue;
            nearest = enter;
            Vector3 p = origin + direction * enter;
            int u = face == 0 ? 1 : 0, v = face == 2 ? 1 : 2;
            hitInfo.collider = c;
            hitInfo.textureCoord = new Vector2((p[u] - b.min[u]) / b.size[u], (p[v] - b.min[v]) / b.size[v]);
        }
        return hitInfo.collider != null;
    }
}

public class Animator : Behaviour
{
    public int playing;
    /// <summary>
    /// Uses .NET string hashing, so the values differ from Unity's hashes.
    /// </summary>
    public static int StringToHash(string name) => name.GetHashCode();
    public void Play(int stateNameHash) => playing = stateNameHash;
}

public class AudioClip : Object { public float length; }

public class AudioSource : Behaviour
{
    public AudioClip clip;
    public float pitch = 1f;
    float end = -1f;
    public bool isPlaying => Time.time < end;
    public void Play() { end = Time.time + clip.length / pitch; PlayClipAtPoint(clip, transform.position); }
    public void Stop() => end = -1f;
    public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Debug.Log("sound: " + clip.name);
}

/// <summary>
/// The type is ignored and AddComponent adds no required component here, unlike Unity, which adds
/// it.
/// </summary>
public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

public class HideInInspector : Attribute { }

// The loop Unity runs itself. The start fills Levels, names and builders, in build order.
public static class Engine
{
    public static readonly List<(string name, Action build)> Levels = new List<(string name, Action build)>();
    internal static List<GameObject> objects = new List<GameObject>();
    internal static int pending = -1;
    static readonly Dictionary<IEnumerator, float> routines = new Dictionary<IEnumerator, float>();
    static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

    internal static void Resume(IEnumerator routine)
    {
        if (routine.MoveNext()) routines[routine] = Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0f);
    }

    // Runs one frame with the given keys held; a level asked for is loaded before it and at its end.
    public static void Frame(params KeyCode[] keys)
    {
        Load();
        (Input.last, Input.held) = (Input.held, new HashSet<KeyCode>(keys));
        var behaviours = Object.FindObjectsOfType<MonoBehaviour>();
        var due = routines.Where(r => Time.time >= r.Value).Select(r => r.Key).ToList();
        // Awake runs at the start of the next frame, unlike Unity, which calls it when the object
        // is created or loaded.
        foreach (MonoBehaviour b in behaviours.Where(b => !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
        foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.started)) { b.started = true; Call(b, "Start"); }
        foreach (MonoBehaviour b in behaviours.Where(b => b.enabled && !b.destroyed)) Call(b, "Update");
        foreach (IEnumerator r in due) { routines.Remove(r); Resume(r); }
        var now = new HashSet<(Collider, Collider)>();
        Collider[] colliders = Object.FindObjectsOfType<Collider>();
        foreach (Collider t in colliders.Where(c => c.isTrigger))
            foreach (Collider c in colliders.Where(c => c != t && c.bounds.Intersects(t.bounds)))
                if (now.Add((t, c)) && !touching.Contains((t, c))) t.gameObject.SendMessage("OnTriggerEnter", c);
        touching = now;
        Time.time += Time.deltaTime;
        Load();
    }

    static void Call(MonoBehaviour b, string method) => b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(b, null);

    static void Load()
    {
        if (pending < 0) return;
        objects.ForEach(o => o.components.ForEach(c => c.destroyed = o.destroyed = true));
        objects = new List<GameObject>();
        routines.Clear();
        (Application.loadedLevel, pending) = (pending, -1);
        Levels[Application.loadedLevel].build();
    }
}
