// A plain stand-in for the game engine's core (namespace UnityEngine): only the members that the
// game's scripts and the example call, doing their work simply. No rendering, sound, gravity or
// solid collisions: those stay the engine's.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;
using N = System.Numerics;

[assembly: InternalsVisibleTo("Example")]
[assembly: InternalsVisibleTo("Tests")]

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 zero => new Vector2(0, 0);
        public static float Distance(Vector2 a, Vector2 b) => MathF.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 up => new Vector3(0, 1);
        public static Vector3 down => new Vector3(0, -1);
        public static Vector3 left => new Vector3(-1, 0);
        public static Vector3 right => new Vector3(1, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public static float Distance(Vector3 a, Vector3 b) => (a - b).magnitude;
        public static Vector3 MoveTowards(Vector3 from, Vector3 to, float maxStep)
        {
            var d = to - from;
            var m = d.magnitude;
            return m <= maxStep || m == 0 ? to : from + d / m * maxStep;
        }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float f) => new Vector3(a.x * f, a.y * f, a.z * f);
        public static Vector3 operator /(Vector3 a, float f) => new Vector3(a.x / f, a.y / f, a.z / f);
        // Equal when closer than the engine's tolerance.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        internal N.Vector3 Numeric => new N.Vector3(x, y, z);
        internal static Vector3 From(N.Vector3 v) => new Vector3(v.X, v.Y, v.Z);
    }

    public record struct Vector3Int(int x, int y, int z);

    public struct Quaternion
    {
        public float x, y, z, w;
        const float Deg = MathF.PI / 180;
        N.Quaternion Q => new N.Quaternion(x, y, z, w);
        static Quaternion From(N.Quaternion q) => new Quaternion { x = q.X, y = q.Y, z = q.Z, w = q.W };
        public static Quaternion identity => From(N.Quaternion.Identity);
        /// <summary>Turns z degrees about z, then x about x, then y about y, as the engine does.</summary>
        public static Quaternion Euler(float x, float y, float z) => From(N.Quaternion.CreateFromYawPitchRoll(y * Deg, x * Deg, z * Deg));
        public static Quaternion Euler(Vector3 v) => Euler(v.x, v.y, v.z);
        public static Quaternion Inverse(Quaternion q) => From(N.Quaternion.Inverse(q.Q));
        public Vector3 eulerAngles => new Vector3(
            Angle(MathF.Asin(Math.Clamp(2 * (w * x - y * z), -1, 1))),
            Angle(MathF.Atan2(2 * (w * y + x * z), 1 - 2 * (x * x + y * y))),
            Angle(MathF.Atan2(2 * (w * z + x * y), 1 - 2 * (x * x + z * z))));
        static float Angle(float radians) => (radians / Deg % 360 + 360) % 360;
        public static Quaternion operator *(Quaternion a, Quaternion b) => From(a.Q * b.Q);
        public static Vector3 operator *(Quaternion q, Vector3 v) => Vector3.From(N.Vector3.Transform(v.Numeric, q.Q));
        public static Quaternion LookRotation(Vector3 forward, Vector3 up)
        {
            var f = N.Vector3.Normalize(forward.Numeric);
            var r = N.Vector3.Normalize(N.Vector3.Cross(up.Numeric, f));
            var u = N.Vector3.Cross(f, r);
            return From(N.Quaternion.CreateFromRotationMatrix(new N.Matrix4x4(r.X, r.Y, r.Z, 0, u.X, u.Y, u.Z, 0, f.X, f.Y, f.Z, 0, 0, 0, 0, 1)));
        }
        public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegrees)
        {
            float angle = 2 * MathF.Acos(MathF.Min(1, MathF.Abs(N.Quaternion.Dot(from.Q, to.Q)))) / Deg;
            return angle == 0 ? to : From(N.Quaternion.Slerp(from.Q, to.Q, MathF.Min(1, maxDegrees / angle)));
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color black => new Color(0, 0, 0);
        public static Color gray => new Color(.5f, .5f, .5f);
        public static Color clear => new Color(0, 0, 0, 0);
        public static Color white => new Color(1, 1, 1);
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
        public float xMin => x;
        public float xMax => x + width;
        public float yMin => y;
        public float yMax => y + height;
    }

    public enum Space { World, Self }

    public static class Mathf
    {
        public const float PI = MathF.PI;
        public static float Sin(float f) => MathF.Sin(f);
        public static float Cos(float f) => MathF.Cos(f);
        public static float Clamp(float value, float min, float max) => Math.Clamp(value, min, max);
    }

    public static class Random
    {
        static readonly System.Random rng = new System.Random();
        /// <summary>The max is excluded; an empty range gives min.</summary>
        public static int Range(int min, int max) => max > min ? rng.Next(min, max) : min;
        /// <summary>
        /// NextDouble stays below 1, so max is never returned, unlike Unity, whose float Range can
        /// return max.
        /// </summary>
        public static float Range(float min, float max) => min + (float)rng.NextDouble() * (max - min);
    }

    public static class Time
    {
        /// <summary>
        /// This is fixed at a sixtieth of a second every frame. In Unity it is the measured time of
        /// the last frame.
        /// </summary>
        public static float deltaTime => 1f / 60;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static float horizontal, vertical;
        internal static HashSet<string> down = new HashSet<string>();
        /// <summary>
        /// An axis or button name not set up gives 0 or false here. Unity throws an
        /// ArgumentException for a name missing from its input settings.
        /// </summary>
        public static float GetAxisRaw(string axis) => axis == "Horizontal" ? horizontal : axis == "Vertical" ? vertical : 0;
        public static bool GetButtonDown(string button) => down.Contains(button);
    }

    public static class Application
    {
        static string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Game");
        /// <summary>Settable, so that a test can point it at a temporary folder.</summary>
        public static string persistentDataPath { get { Directory.CreateDirectory(path); return path; } set => path = value; }
    }

    public static class JsonUtility
    {
        // Like the engine's, it writes and reads no DateTime.
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { SkipDates } } };
        static void SkipDates(JsonTypeInfo type) { foreach (var date in type.Properties.Where(p => p.PropertyType == typeof(DateTime)).ToList()) type.Properties.Remove(date); }
        /// <summary>
        /// System.Text.Json also writes and reads public properties, which Unity's JsonUtility
        /// leaves out, since it serializes only fields.
        /// </summary>
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; public int order; }
    public class HideInInspectorAttribute : Attribute { }
    public class TextAreaAttribute : Attribute { public TextAreaAttribute(int minLines, int maxLines) { } }
    /// <summary>
    /// The type is ignored, so AddComponent adds nothing more. In Unity the required component is
    /// added along with the one that requires it.
    /// </summary>
    public class RequireComponentAttribute : Attribute { public RequireComponentAttribute(Type type) { } }

    public class Object
    {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        // A destroyed object equals null.
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);

        internal virtual Object Copy() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, position, rotation);
        /// <summary>
        /// This destroys at once, so the object equals null straight after the call. Unity waits
        /// until after the current update loop.
        /// </summary>
        public static void Destroy(Object obj) => Engine.Destroy(obj);
        /// <summary>
        /// For a child, this keeps its whole root. Unity keeps only root objects and warns when
        /// given a child.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) => Engine.Root(target as GameObject ?? ((Component)target).gameObject).kept = true;
        public static T FindObjectOfType<T>() where T : Object => Engine.Find<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Find<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";
        public bool activeSelf { get; internal set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        internal bool activeInHierarchy => !destroyed && activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Joins the active scene; made while no scene is loaded (a prefab), it joins none.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            Add(transform);
            if (Engine.scene >= 0)
                Engine.objects.Add(this);
        }

        internal Component Add(Component c)
        {
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// No Awake is sent here; it comes at the next frame or activation. Unity calls Awake
        /// inside AddComponent on an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// No OnEnable or OnDisable is sent, though Unity sends them. Deactivation does stop the
        /// object's coroutines, as in Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value)
                Engine.Awake(this);
            else
                Engine.StopDead();
        }

        /// <summary>
        /// This matches the whole name only. Unity's Find also takes a path with slashes.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g.name == name);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal override Object Copy()
        {
            var copy = (MonoBehaviour)base.Copy();
            copy.awoken = copy.started = false;
            return copy;
        }
        /// <summary>
        /// The first step runs even on an inactive object, and then the routine is dropped. Unity
        /// refuses to start a coroutine on an inactive object.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.Run(new Coroutine { owner = this, routine = routine });
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int frame;
        internal double until;
        internal bool endOfFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForEndOfFrame { }

    public class Transform : Component
    {
        internal List<Transform> children = new List<Transform>();
        Transform parentTransform;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + parent.rotation * localPosition;
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }
        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var (p, r) = (position, rotation);
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
                (position, rotation) = (p, r);
        }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.World ? translation : rotation * translation;
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = new Vector2(1, 1);
    }

    public class BoxCollider : Behaviour
    {
        public Vector3 center, size = new Vector3(1, 1, 1);
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction / direction.magnitude; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public static class Physics
    {
        /// <summary>The nearest hit on an active box collider within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            float best = maxDistance;
            bool found = false;
            foreach (var box in Engine.Find<BoxCollider>().Where(b => b.enabled))
            {
                // The box's rotation and scale are ignored. Because enter starts at 0, a ray that
                // starts inside a box hits it at its origin, whereas Unity skips colliders the ray
                // starts inside.
                var min = (box.transform.position + box.center - box.size / 2).Numeric;
                var max = (box.transform.position + box.center + box.size / 2).Numeric;
                var (o, d) = (ray.origin.Numeric, ray.direction.Numeric);
                float enter = 0, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                    if (d[i] == 0 && (o[i] < min[i] || o[i] > max[i]))
                        exit = -1;
                    else if (d[i] != 0)
                        (enter, exit) = (MathF.Max(enter, MathF.Min(t1, t2)), MathF.Min(exit, MathF.Max(t1, t2)));
                }
                if (enter <= exit && enter <= best)
                    (best, hit.point, found) = (enter, ray.origin + ray.direction * enter, true);
            }
            return found;
        }
    }

    public class Camera : Behaviour
    {
        public bool orthographic = true;
        /// <summary>
        /// This does not check that the camera is enabled. Unity returns the first enabled camera
        /// tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.Find<Camera>().FirstOrDefault(c => c.tag == "MainCamera");
    }

    public class Sprite : Object { }

    public class Material : Object
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal Renderer owner;
        public Vector2 mainTextureOffset;
        public Material() { }
        public Material(Material source)
        {
            name = source.name;
            floats = new Dictionary<string, float>(source.floats);
            mainTextureOffset = source.mainTextureOffset;
        }
        public void SetFloat(string property, float value) => floats[property] = value;
        public float GetFloat(string property) => floats.GetValueOrDefault(property);
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        internal Material shared;
        /// <summary>This renderer's own instance of its material.</summary>
        public Material material
        {
            // The copy keeps the source's name, while Unity's instance gets " (Instance)" added to
            // it.
            get => shared?.owner == this ? shared : shared = new Material(shared ?? new Material()) { owner = this };
            set => shared = value;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
        public int sortingOrder;
    }

    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        internal Dictionary<string, float> floats = new Dictionary<string, float>();
        internal string state;
        internal override Object Copy()
        {
            var copy = (Animator)base.Copy();
            copy.floats = new Dictionary<string, float>(floats);
            return copy;
        }
        public void SetFloat(string name, float value) => floats[name] = value;
        public void Play(string stateName) => state = stateName;
    }

    /// <summary>The speaker's stand-in: each play, and a stop of what plays, prints a line.</summary>
    public class AudioSource : Behaviour
    {
        bool playing;
        public void Play()
        {
            playing = true;
            Console.WriteLine($"[sound] {name} plays");
        }
        public void Stop()
        {
            if (playing)
                Console.WriteLine($"[sound] {name} stops");
            playing = false;
        }
    }

    public class Canvas : Behaviour { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    /// <summary>
    /// The engine's own part, which only the example and the tests call: the scene list, one frame,
    /// input, and a reset for tests.
    /// </summary>
    public static class Engine
    {
        /// <summary>Engine's own: the scenes by build index, each a name and a builder.</summary>
        public static List<(string name, Action build)> scenes = new List<(string, Action)>();
        internal static int scene = -1;
        internal static int? pending;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> coroutines = new List<Coroutine>();
        static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int frame;
        static bool loading;
        static double time => frame / 60.0;

        /// <summary>Engine's own: holds the axes until set again.</summary>
        public static void Walk(float horizontal, float vertical) => (Input.horizontal, Input.vertical) = (horizontal, vertical);

        /// <summary>Engine's own: the button is down during the next frame.</summary>
        public static void Press(string button) => Input.down.Add(button);

        /// <summary>Engine's own, for tests: no scene, no objects, no input.</summary>
        public static void Reset()
        {
            foreach (var g in objects.ToList())
                Destroy(g);
            (scene, pending, frame) = (-1, null, 0);
            scenes.Clear();
            coroutines.Clear();
            touching.Clear();
            Walk(0, 0);
            Input.down.Clear();
        }

        /// <summary>Engine's own: runs one frame.</summary>
        public static void Frame()
        {
            frame++;
            if (pending is int next)
            {
                pending = null;
                foreach (var g in objects.ToList())
                    if (!Root(g).kept)
                        Destroy(g);
                scene = next;
                loading = true;
                scenes[next].build();
                loading = false;
                foreach (var g in objects.ToList())
                    Awake(g);
            }
            foreach (var b in Live().Where(b => !b.started && b.enabled))
            {
                Awake(b);
                b.started = true;
                Send(b, "Start");
            }
            Step();
            foreach (var b in Live().Where(b => b.started && b.enabled))
                Send(b, "Update");
            Resume(false);
            foreach (var b in Live().Where(b => b.started && b.enabled))
                Send(b, "LateUpdate");
            Resume(true);
            Input.down.Clear();
        }

        internal static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

        static IEnumerable<GameObject> Tree(GameObject g) => g.transform.children.ToList().SelectMany(c => Tree(c.gameObject)).Prepend(g);

        internal static IEnumerable<T> Find<T>() => objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>());

        static IEnumerable<MonoBehaviour> Live()
        {
            foreach (var g in objects.ToList())
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    if (!b.destroyed && g.activeInHierarchy)
                        yield return b;
        }

        static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var key = (b.GetType(), message);
            if (!messages.TryGetValue(key, out var method))
                messages[key] = method = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            method?.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static void Awake(MonoBehaviour b)
        {
            if (!b.awoken && !b.destroyed)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
        }

        /// <summary>Awake for what has become active in a scene, unless its builder is still running.</summary>
        internal static void Awake(GameObject root)
        {
            if (loading)
                return;
            foreach (var g in Tree(root).Where(g => g.activeInHierarchy && objects.Contains(g)))
                foreach (var b in g.components.OfType<MonoBehaviour>().ToList())
                    Awake(b);
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject root)
            {
                root.transform.parent?.children.Remove(root.transform);
                foreach (var g in Tree(root))
                {
                    g.destroyed = true;
                    g.components.ForEach(c => c.destroyed = true);
                    objects.Remove(g);
                }
            }
            StopDead();
        }

        internal static void StopDead() => coroutines.RemoveAll(c => c.owner.destroyed || !c.owner.gameObject.activeInHierarchy);

        /// <summary>Clones the hierarchy with its components and points references inside it at the clones.</summary>
        internal static T Clone<T>(T original, Vector3? position, Quaternion? rotation) where T : Object
        {
            var map = new Dictionary<Object, Object>();
            var root = Copy(original as GameObject ?? ((Component)(Object)original).gameObject, null, map);
            root.name += "(Clone)";
            if (position is Vector3 p)
                root.transform.position = p;
            if (rotation is Quaternion r)
                root.transform.rotation = r;
            foreach (var c in map.Values.OfType<MonoBehaviour>())
                for (var t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (f.GetValue(c) is Object o && map.TryGetValue(o, out var clone))
                            f.SetValue(c, clone);
            Awake(root);
            return (T)map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            var g = new GameObject(source.name, source.transform.GetType()) { tag = source.tag, activeSelf = source.activeSelf };
            map[source] = g;
            foreach (var c in source.components)
                map[c] = c is Transform ? g.transform : g.Add((Component)c.Copy());
            g.transform.SetParent(parent, false);
            (g.transform.localPosition, g.transform.localRotation) = (source.transform.localPosition, source.transform.localRotation);
            if (g.transform is RectTransform rect)
                rect.sizeDelta = ((RectTransform)source.transform).sizeDelta;
            foreach (var child in source.transform.children)
                Copy(child.gameObject, g.transform, map);
            return g;
        }

        internal static Coroutine Run(Coroutine c)
        {
            coroutines.Remove(c);
            if (!c.routine.MoveNext() || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy)
                return c;
            c.frame = frame;
            c.until = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
            c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
            coroutines.Add(c);
            return c;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var c in coroutines.ToList())
                if (coroutines.Contains(c) && c.endOfFrame == endOfFrame && (endOfFrame || c.frame < frame && time >= c.until - 1e-6))
                    Run(c);
        }

        /// <summary>Bodies move and turn; two boxes, one with a body, that begin or stop overlapping tell both.</summary>
        static void Step()
        {
            foreach (var body in Find<Rigidbody2D>().ToList())
            {
                body.transform.position += (Vector3)body.velocity * Time.deltaTime;
                body.transform.Rotate(Vector3.forward * body.angularVelocity * Time.deltaTime);
            }
            var boxes = Find<BoxCollider2D>().Where(b => b.enabled).ToList();
            var now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    var (a, b) = (boxes[i], boxes[j]);
                    Vector3 d = a.transform.position - b.transform.position;
                    // Every overlapping pair with a body gets trigger messages, since there is no
                    // isTrigger flag. In Unity OnTriggerEnter2D needs at least one trigger
                    // collider; otherwise collision messages are sent.
                    if ((a.GetComponent<Rigidbody2D>() != null || b.GetComponent<Rigidbody2D>() != null)
                        && MathF.Abs(d.x) * 2 < a.size.x + b.size.x && MathF.Abs(d.y) * 2 < a.size.y + b.size.y)
                        now.Add((a, b));
                }
            foreach (var pair in now.Except(touching).ToList())
                Tell(pair, "OnTriggerEnter2D");
            foreach (var pair in touching.Except(now).ToList())
                Tell(pair, "OnTriggerExit2D");
            touching = now;
        }

        static void Tell((BoxCollider2D a, BoxCollider2D b) pair, string message)
        {
            foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
                if (self.gameObject.activeInHierarchy && other.gameObject.activeInHierarchy)
                    foreach (var script in self.gameObject.components.OfType<MonoBehaviour>().ToList())
                        Send(script, message, other);
        }
    }
}
