// Stand-in for the Unity engine (UnityEngine), not the engine: objects, components, a frame loop,
// coroutines and in-memory PlayerPrefs, enough for the game's scripts to run. It draws nothing and
// simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        public string name;
        /// <summary>
        /// Only GameObjects can be destroyed here and no OnDestroy is called, unlike Unity, which
        /// destroys any Object and calls OnDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) { Engine.doomed.Add(((GameObject)obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) { ((GameObject)obj).Kill(); }
        /// <summary>
        /// Needs a Component here and throws for a GameObject, which Unity accepts.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { Engine.kept.Add(((Component)obj).gameObject); }

        // Copies a GameObject with its children and components; fields that referred to an object
        // inside the original refer to the copy's own.
        public static Object Instantiate(Object original) {
            var map = new Dictionary<object, object>();
            var copy = Copy((GameObject)original, map);
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        var v = f.GetValue(c);
                        if (v != null && map.TryGetValue(v, out var m)) f.SetValue(c, m);
                        if (v is Object[] a) {
                            a = (Object[])a.Clone();
                            for (int i = 0; i < a.Length; i++) if (a[i] != null && map.TryGetValue(a[i], out m)) a[i] = (Object)m;
                            f.SetValue(c, a);
                        }
                    }
            return copy;
        }

        static GameObject Copy(GameObject g, Dictionary<object, object> map) {
            // The copy keeps the original's name, where Unity appends "(Clone)".
            var c = new GameObject(g.name) { tag = g.tag, activeSelf = g.activeSelf };
            map[g] = c;
            map[g.transform] = c.transform;
            c.transform.localPosition = g.transform.localPosition;
            foreach (var k in g.components.Skip(1)) {
                var b = (Component)k.MemberwiseClone();
                map[k] = b;
                c.Attach(b);
            }
            foreach (var t in g.transform.children) Copy(t.gameObject, map).transform.parent = c.transform;
            return c;
        }
    }

    public class GameObject : Object {
        public string tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal bool dead;
        internal List<Component> components = new List<Component>();

        public GameObject(string name) { this.name = name; Engine.objects.Add(this); transform = AddComponent<Transform>(); }
        public bool activeInHierarchy => !dead && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : Component, new() { var c = new T(); Attach(c); return c; }
        public T GetComponent<T>() { return GetComponents<T>().FirstOrDefault(); }
        public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
        /// <summary>
        /// A missing receiver does nothing here, where Unity by default logs an error.
        /// </summary>
        public void SendMessage(string method, object value) { foreach (var c in components.ToArray()) c.Call(method, value); }
        public static GameObject Find(string name) { return Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy); }
        // Newest first: the engine gives no order, and a holder kept from an earlier scene comes last.
        public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy).Reverse().ToArray(); }

        internal void Attach(Component c) {
            c.gameObject = this;
            components.Add(c);
            // Awake waits for the next Step here, where Unity calls it during AddComponent.
            if (c is Behaviour b) { b.awoke = b.started = b.on = false; Engine.behaviours.Add(b); }
        }

        internal void Kill() {
            dead = true;
            Engine.objects.Remove(this);
            foreach (var t in transform.children.ToArray()) t.gameObject.Kill();
            transform.parent = null;
        }
    }

    public class Component : Object {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }

        internal void Call(string method, params object[] args) {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
        }
    }

    public class Behaviour : Component {
        public bool enabled = true;
        internal bool awoke, started, on;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) { if (routine.MoveNext()) Engine.routines.Add((this, routine)); }
        public void InvokeRepeating(string method, float delay, float rate) { StartCoroutine(Repeat(method, delay, rate)); }

        IEnumerator Repeat(string method, float delay, float rate) {
            yield return new WaitForSeconds(delay);
            while (true) {
                Call(method);
                yield return new WaitForSeconds(rate);
            }
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public List<Transform> children = new List<Transform>();
        Transform parentTransform;

        /// <summary>
        /// The local position is kept here, while Unity's parent setter keeps the world position.
        /// </summary>
        public Transform parent {
            get => parentTransform;
            set { parentTransform?.children.Remove(this); parentTransform = value; value?.children.Add(this); }
        }
        public Vector3 position {
            // Only positions add up here; Unity also applies parent rotation and scale.
            get => (parentTransform == null ? default : parentTransform.position) + localPosition;
            set => localPosition = value - (parentTransform == null ? default : parentTransform.position);
        }
    }

    public class Collider2D : Behaviour { }
    public class HingeJoint2D : Behaviour { public Rigidbody2D connectedBody; }

    public class Rigidbody2D : Component {
        public bool isKinematic;
        public Vector2 velocity;
        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            velocity += mode == ForceMode2D.Impulse ? force : force * Time.deltaTime;
        }
    }

    public enum ForceMode2D { Force, Impulse }
    public enum TextAnchor { UpperCenter }

    public struct Vector2 {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 up => new Vector2(0, 1);
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static Vector2 operator *(Vector2 a, float f) => new Vector2(a.x * f, a.y * f);
    }

    public struct Vector3 {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
    }

    public struct Color {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color Lerp(Color x, Color y, float f) => new Color(x.r + (y.r - x.r) * f, x.g + (y.g - x.g) * f, x.b + (y.b - x.b) * f, x.a + (y.a - x.a) * f);
    }

    public static class Time { public static float deltaTime, time; }

    public static class Random {
        static System.Random random = new System.Random();
        public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
    }

    public class WaitForSeconds {
        internal float due;
        public WaitForSeconds(float seconds) { due = Time.time + seconds; }
    }

    public static class PlayerPrefs {
        static Dictionary<string, string> values = new Dictionary<string, string>();
        public static string GetString(string key, string defaultValue) { return values.TryGetValue(key, out var v) ? v : defaultValue; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static void DeleteAll() { values.Clear(); }
    }

    // The stand-in's own frame loop and scene load, which the host drives.
    public static class Engine {
        internal static List<GameObject> objects = new List<GameObject>(), kept = new List<GameObject>();
        internal static List<Behaviour> behaviours = new List<Behaviour>();
        internal static List<(MonoBehaviour owner, IEnumerator routine)> routines = new List<(MonoBehaviour, IEnumerator)>();
        internal static List<(GameObject obj, float due)> doomed = new List<(GameObject, float)>();
        static double clock;

        static bool On(Behaviour b) { return b.enabled && b.gameObject.activeInHierarchy; }

        public static void Step(float dt) {
            Time.deltaTime = dt;
            clock += dt;
            Time.time = (float)clock;
            behaviours.RemoveAll(b => b.gameObject.dead);
            for (int i = 0; i < behaviours.Count; i++) {
                var b = behaviours[i];
                // Awake here needs the behaviour enabled; Unity calls it on active objects even
                // when disabled.
                if (On(b) && !b.on) {
                    if (!b.awoke) { b.awoke = true; b.Call("Awake"); }
                    b.Call("OnEnable");
                }
                if (On(b) && !b.started) { b.started = true; b.Call("Start"); }
                b.on = On(b);
            }
            // FixedUpdate runs once per Step, just before Update, unlike Unity's fixed timestep.
            foreach (var b in behaviours.ToArray())
                if (b.on && On(b)) { b.Call("FixedUpdate"); b.Call("Update"); }
            routines.RemoveAll(r => !r.owner.gameObject.activeInHierarchy);
            foreach (var r in routines.ToArray())
                if (Time.time >= ((r.routine.Current as WaitForSeconds)?.due ?? 0) && !r.routine.MoveNext()) routines.Remove(r);
            foreach (var d in doomed.ToArray())
                if (Time.time >= d.due) { doomed.Remove(d); d.obj.Kill(); }
        }

        // Destroys every root object that DontDestroyOnLoad does not keep.
        public static void Load() {
            foreach (var g in objects.ToArray()) if (g.transform.parent == null && !kept.Contains(g)) g.Kill();
        }
    }
}
