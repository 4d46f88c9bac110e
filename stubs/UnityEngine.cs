// Plain stand-in for the Unity engine: only the members the game's scripts and the host call, and
// a frame loop that does what the player loop does for them. No rendering, physics or animation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using Numerics = System.Numerics;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        public static void Destroy(Object obj)
        {
            if (obj == null)
                return;
            // Destruction happens at once here, with OnDestroy sent during the call. Unity instead
            // delays Object.Destroy until after the current update loop.
            obj.destroyed = true;
            GameObject.all.Remove(obj as GameObject);
            foreach (var component in obj is GameObject go ? go.components.ToList() : new List<Component> { (Component)obj })
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                (component as MonoBehaviour)?.Send("OnDestroy");
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;

        /// <summary>
        /// Searches inactive GameObjects too, unlike Unity, whose FindObjectOfType skips them.
        /// </summary>
        public static T FindObjectOfType<T>() where T : Object => GameObject.all.SelectMany(go => go.components).OfType<T>().FirstOrDefault();

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            all.Add(this);
        }

        /// <summary>
        /// Only the flag changes here. Unlike Unity, no OnEnable or OnDisable is sent.
        /// </summary>
        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component
        {
            // Awake waits for the next RunFrame here. Unity calls Awake inside AddComponent on an
            // active object.
            var component = Activator.CreateInstance<T>();
            component.gameObject = this;
            // As Unity's deserializer does, serialized UnityEvent fields left null get an instance.
            for (var type = typeof(T); type != null; type = type.BaseType)
            {
                foreach (var field in type.GetFields(MonoBehaviour.Declared).Where(f => typeof(UnityEventBase).IsAssignableFrom(f.FieldType)
                    && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(component) == null))
                    field.SetValue(component, Activator.CreateInstance(field.FieldType));
            }
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public bool TryGetComponent<T>(out T component) => (component = GetComponent<T>()) != null;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T[] GetComponents<T>() => gameObject.GetComponents<T>();

        public bool TryGetComponent<T>(out T component) => gameObject.TryGetComponent(out component);
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Vector3 eulerAngles => rotation.eulerAngles;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        internal bool awake;
        internal bool started;

        // Messages are found by name, private ones too, as Unity finds them.
        internal void Send(string message, params object[] args)
        {
            for (var type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                var method = type.GetMethod(message, Declared);
                if (method != null && method.GetParameters().Length == args.Length)
                {
                    method.Invoke(this, args);
                    return;
                }
            }
        }
    }

    public enum ForceMode
    {
        Impulse
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public bool isKinematic;

        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque;
    }

    /// <summary>A trigger sphere around the object's position.</summary>
    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) => parameters[name] = value;

        public bool GetBool(string name) => parameters.GetValueOrDefault(name);

        /// <summary>
        /// Nothing in this stub consumes a trigger, unlike Unity's animator transitions, so it
        /// stays true until ResetTrigger.
        /// </summary>
        public void SetTrigger(string name) => parameters[name] = true;

        public void ResetTrigger(string name) => parameters[name] = false;
    }

    public enum KeyCode
    {
        Tab,
        Space
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);

        /// <summary>
        /// Returns the held value at once. Unity's keyboard axes ramp toward it by their
        /// sensitivity and gravity.
        /// </summary>
        public static float GetAxis(string axisName) => axes.GetValueOrDefault(axisName);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        public static event Action quitting;

        public static void Quit() => quitting?.Invoke();
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static Vector3 insideUnitSphere => new Vector3(Next(), Next(), Next()) is var point && point.magnitude <= 1f ? point : insideUnitSphere;

        private static float Next() => (float)random.NextDouble() * 2f - 1f;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
    }

    public class Sprite : Object
    {
    }

    public class SerializeField : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The types are ignored, unlike Unity, which adds the required components on AddComponent.
        /// </summary>
        public RequireComponent(params Type[] types)
        {
        }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 zero => new Vector3(0, 0, 0);
        public static Vector3 one => new Vector3(1, 1, 1);

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);
        public Vector3 normalized => magnitude > 1e-5f ? this * (1f / magnitude) : zero;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public static Vector3 Lerp(Vector3 a, Vector3 b, float t) => a + (b - a) * Math.Clamp(t, 0f, 1f);

        public override string ToString() => FormattableString.Invariant($"({x:0.00}, {y:0.00}, {z:0.00})");
    }

    public struct Quaternion
    {
        private const float Deg = 180f / MathF.PI;
        private Numerics.Quaternion value;

        private Quaternion(Numerics.Quaternion value) => this.value = value;

        public static Quaternion identity => new Quaternion(Numerics.Quaternion.Identity);

        // Unity's order: z, then x, then y, which is what yaw-pitch-roll composes.
        public static Quaternion Euler(float x, float y, float z) => new Quaternion(Numerics.Quaternion.CreateFromYawPitchRoll(y / Deg, x / Deg, z / Deg));

        public static Quaternion Euler(Vector3 euler) => Euler(euler.x, euler.y, euler.z);

        public Vector3 eulerAngles
        {
            get
            {
                var q = value;
                float sinX = Math.Clamp(2f * (q.W * q.X - q.Y * q.Z), -1f, 1f);
                float y = MathF.Atan2(2f * (q.W * q.Y + q.X * q.Z), 1f - 2f * (q.X * q.X + q.Y * q.Y));
                float z = MathF.Atan2(2f * (q.W * q.Z + q.X * q.Y), 1f - 2f * (q.X * q.X + q.Z * q.Z));
                // Looking straight up or down, z turns about the same axis as y: it is folded into y.
                if (MathF.Abs(sinX) > 0.9999f)
                {
                    y = 2f * MathF.Atan2(q.Y, q.W);
                    z = 0f;
                }
                return new Vector3(Angle(MathF.Asin(sinX)), Angle(y), Angle(z));
            }
        }

        private static float Angle(float radians)
        {
            // Unlike Unity, the angle is rounded to three decimals before being mapped into 0 to
            // 360.
            float degrees = MathF.Round(radians * Deg, 3);
            return degrees < 0 ? degrees + 360f : degrees;
        }

        public static Quaternion LookRotation(Vector3 forward)
        {
            var f = forward.normalized;
            return Euler(-MathF.Asin(f.y) * Deg, MathF.Atan2(f.x, f.z) * Deg, 0);
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t) => new Quaternion(Numerics.Quaternion.Slerp(a.value, b.value, Math.Clamp(t, 0f, 1f)));
    }

    /// <summary>For the host only, not Unity's API: the build list, input and one frame.</summary>
    public static class Engine
    {
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static string[] BuildList = Array.Empty<string>();

        public static void PressKey(KeyCode key) => Input.pressed.Add(key);

        public static void HoldAxis(string axisName, float value) => Input.axes[axisName] = value;

        public static void RunFrame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            var behaviours = Live<MonoBehaviour>();
            foreach (var behaviour in behaviours.Where(b => !b.awake))
            {
                behaviour.awake = true;
                behaviour.Send("Awake");
            }
            // Start is sent even to disabled behaviours, unlike Unity, which calls it only once
            // the script is enabled.
            foreach (var behaviour in behaviours.Where(b => !b.started))
            {
                behaviour.started = true;
                behaviour.Send("Start");
            }
            Message("Update");
            // Bodies move after Update, with no gravity and no use of angularVelocity. Unity runs
            // its physics step before Update and applies gravity by default.
            foreach (var body in Live<Rigidbody>().Where(b => !b.isKinematic))
                body.transform.position += body.velocity * deltaTime;
            Triggers();
            Message("LateUpdate");
            Input.pressed.Clear();
            SceneManager.FinishLoad();
        }

        private static List<T> Live<T>() => GameObject.all.Where(go => go.activeSelf).SelectMany(go => go.components).OfType<T>().ToList();

        private static void Message(string message)
        {
            foreach (var behaviour in Live<MonoBehaviour>().Where(b => b.started && b.enabled && !b.destroyed))
                behaviour.Send(message);
        }

        private static void Triggers()
        {
            var colliders = Live<Collider>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var a = colliders[i];
                    var b = colliders[j];
                    // Every pair of colliders gets trigger messages, with or without a Rigidbody
                    // or isTrigger, unlike Unity.
                    bool overlap = (a.transform.position - b.transform.position).magnitude < a.radius + b.radius;
                    if (overlap ? !touching.Add((a, b)) : !touching.Remove((a, b)))
                        continue;
                    foreach (var (self, other) in new[] { (a, b), (b, a) })
                    {
                        foreach (var behaviour in self.GetComponents<MonoBehaviour>())
                            behaviour.Send(overlap ? "OnTriggerEnter" : "OnTriggerExit", other);
                    }
                }
            }
        }
    }
}

namespace UnityEngine.Serialization
{
    // The scripts only import this namespace.
    public class FormerlySerializedAsAttribute : Attribute
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
    }

    public class UnityEvent : UnityEventBase
    {
        private UnityAction calls;

        public void AddListener(UnityAction call) => calls += call;

        public void Invoke() => calls?.Invoke();
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        private UnityAction<T0> calls;

        public void AddListener(UnityAction<T0> call) => calls += call;

        public void Invoke(T0 arg0) => calls?.Invoke(arg0);
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = new Color(1, 1, 1, 1);
        public Sprite sprite;
    }

    public class Slider : Behaviour
    {
        /// <summary>
        /// Not clamped to a range, unlike Unity's Slider, which clamps to its minimum and maximum.
        /// </summary>
        public float value;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerEnterHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        private static Scene active;
        private static int? pending;

        public static event UnityAction<Scene> sceneLoaded;

        public static Scene GetActiveScene() => active;

        // As in Unity, the load happens at the end of the frame.
        public static void LoadScene(int sceneBuildIndex) => pending = sceneBuildIndex;

        public static void LoadScene(string sceneName) => pending = Array.IndexOf(Engine.BuildList, sceneName);

        internal static void FinishLoad()
        {
            if (pending is not int index)
                return;
            pending = null;
            foreach (var go in GameObject.all.Where(go => !go.kept).ToList())
                Object.Destroy(go);
            active = new Scene { buildIndex = index, name = Engine.BuildList[index] };
            sceneLoaded?.Invoke(active);
        }
    }
}
