// A plain stand-in for the Unity engine, not the engine itself: only the members that the scripts in
// src/ call, written from those calls. It draws nothing. It keeps one scene of objects and runs their
// messages, coroutines, raycasts and trigger contacts in simulated time, which Host moves on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public Vector3(float x, float y) : this(x, y, 0) { }

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
        /// <summary>
        /// Components are compared exactly here, unlike Unity, whose Vector3 == also treats vectors
        /// within a small tolerance as equal.
        /// </summary>
        public static bool operator ==(Vector3 a, Vector3 b) => a.x == b.x && a.y == b.y && a.z == b.z;
        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);
        public override bool Equals(object other) => other is Vector3 v && this == v;
        public override int GetHashCode() => (x, y, z).GetHashCode();
        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public static Quaternion identity => new Quaternion();
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color red => new Color(1, 0, 0, 1);
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public enum KeyCode { Escape }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class Object
    {
        private string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>
        /// Copies the original's object with its children and components. Fields of the copy that
        /// point into the original's tree point at the copy's parts; the copy is active and awake.
        /// Rotation is not modelled.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(null, copies);
            foreach (Component component in copies.Values.OfType<MonoBehaviour>())
            {
                for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Only fields of MonoBehaviours are pointed at the copy's parts, but
                        // fields of any kind are checked, private and unserialized ones included.
                        // Unity remaps references in serialized fields only.
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object inCopy))
                            field.SetValue(component, inCopy);
                    }
                }
            }
            copy.transform.position = position;
            // The copy is always made active, and it keeps the original's name. Unity instead
            // keeps the original's active state and adds "(Clone)" to the name.
            copy.SetActive(true);
            return (T)copies[original];
        }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;
        internal bool destroyed;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            scene.Add(this);
        }

        public Transform transform { get; }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Adds a component; on an active object its Awake runs at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = Attach(new T());
            if (activeInHierarchy && component is MonoBehaviour behaviour)
                behaviour.Wake();
            return component;
        }

        private T Attach<T>(T component) where T : Component
        {
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        /// <summary>Deactivating stops the coroutines below; activating wakes what has not woken.</summary>
        public void SetActive(bool value)
        {
            active = value;
            if (!value)
                MonoBehaviour.StopInactive();
            else if (activeInHierarchy)
                foreach (MonoBehaviour behaviour in GetComponentsInChildren(typeof(MonoBehaviour)))
                    behaviour.Wake();
        }

        /// <summary>
        /// Only an exact name matches, on any active object in the scene. Unity also accepts a path
        /// with '/' that walks down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => scene.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        /// <summary>The components of this object and its descendants that are active.</summary>
        public Component[] GetComponentsInChildren(Type type)
        {
            if (!activeInHierarchy)
                return new Component[0];
            return components.Where(type.IsInstanceOfType)
                .Concat(transform.children.SelectMany(child => child.gameObject.GetComponentsInChildren(type)))
                .ToArray();
        }

        /// <summary>
        /// Calls the method on each behaviour of this object, then of each parent up to the root.
        /// A method with a parameter gets the value; sent no value, it is not called and an error
        /// is printed, as the engine does. One that returns IEnumerator runs as a coroutine.
        /// </summary>
        public void SendMessageUpwards(string methodName, SendMessageOptions options = SendMessageOptions.RequireReceiver) =>
            SendMessageUpwards(methodName, MonoBehaviour.noValue, options);

        /// <summary>
        /// The options are ignored, so a message nobody receives stays silent. In Unity,
        /// RequireReceiver logs an error in that case.
        /// </summary>
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            for (Transform t = transform; t != null; t = t.parent)
                t.gameObject.Send(methodName, value);
        }

        /// <summary>Calls the method on each behaviour of this object that has one.</summary>
        internal void Send(string methodName, object value)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                behaviour.Send(methodName, value);
        }

        internal GameObject Copy(Transform parent, Dictionary<Object, Object> copies)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            copies[this] = copy;
            copies[transform] = copy.transform;
            copy.transform.parent = parent;
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localScale = transform.localScale;
            copy.transform.eulerAngles = transform.eulerAngles;
            foreach (Component component in components.Where(c => c != transform))
            {
                Component clone = copy.Attach(component.Clone());
                copies[component] = clone;
            }
            foreach (Transform child in transform.children)
                child.gameObject.Copy(copy.transform, copies);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public Component GetComponent(Type type) => gameObject.GetComponent(type);

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transform; t != null; t = t.parent)
                if (t.gameObject.activeInHierarchy && t.GetComponent(type) is Component found)
                    return found;
            return null;
        }

        /// <summary>
        /// MemberwiseClone copies every field, including ones Unity would not serialize. Unity
        /// leaves those at their defaults in a copy.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    /// <summary>Position is the parent's position plus localPosition; setting parent keeps localPosition.</summary>
    public class Transform : Component
    {
        private Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Vector3 eulerAngles;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            // Only the parents' local positions are added. The parents' rotation and scale are
            // left out, though Unity applies both.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public int GetChildCount() => childCount;

        /// <summary>Rotation is not modelled, so a direction stays as it is.</summary>
        public Vector3 TransformDirection(Vector3 direction) => direction;
    }

    public class MonoBehaviour : Behaviour
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public bool stopped;
        }

        private static readonly List<Routine> routines = new List<Routine>();
        internal static readonly object noValue = new object();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        private bool awake;
        internal bool started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>Runs the routine at once up to its first yield.</summary>
        public void StartCoroutine(IEnumerator routine) => Resume(new Routine { owner = this, body = routine });

        /// <summary>Calls this behaviour's method of that name, which runs as a coroutine.</summary>
        public void StartCoroutine(string methodName) => Send(methodName, null);

        private static void Resume(Routine routine)
        {
            routines.Remove(routine);
            if (!routine.body.MoveNext())
                return;
            routine.due = Host.time + (routine.body.Current is WaitForSeconds wait ? wait.seconds : 0.01);
            routines.Add(routine);
        }

        /// <summary>Resumes the coroutines that are due.</summary>
        internal static void RunDue()
        {
            foreach (Routine routine in routines.Where(r => r.due <= Host.time + 1e-6).ToList())
                if (!routine.stopped)
                    Resume(routine);
        }

        internal static void StopInactive()
        {
            foreach (Routine routine in routines.Where(r => !r.owner.gameObject.activeInHierarchy).ToList())
            {
                routine.stopped = true;
                routines.Remove(routine);
            }
        }

        internal static void StopAll() => routines.Clear();

        internal void Wake()
        {
            if (awake)
                return;
            awake = true;
            Send("Awake", null);
        }

        /// <summary>
        /// Calls the method of that name, public or not, if this behaviour has one. A method with a
        /// parameter gets the value; one that returns IEnumerator is started as a coroutine.
        /// </summary>
        internal bool Send(string methodName, object value)
        {
            Type type = GetType();
            if (!methods.TryGetValue((type, methodName), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length <= 1);
                methods[(type, methodName)] = method;
            }
            if (method == null)
                return false;
            if (value == noValue && method.GetParameters().Length == 1)
            {
                Console.Error.WriteLine($"Failed to call function {methodName} of class {type.Name}: it requires 1 parameter and none was sent.");
                return true;
            }
            object[] arguments = method.GetParameters().Length == 0 ? null : new[] { value };
            if (method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, arguments, null) is IEnumerator routine)
                StartCoroutine(routine);
            return true;
        }

        internal override Component Clone()
        {
            var clone = (MonoBehaviour)base.Clone();
            clone.awake = clone.started = false;
            return clone;
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    /// <summary>An axis-aligned box of its size around position + center.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        /// <summary>
        /// The box ignores the transform's scale and rotation. Unity scales the size by the
        /// object's lossy scale and turns the box with it.
        /// </summary>
        private float Min(int axis) => Axis(transform.position + center, axis) - Axis(size, axis) / 2;

        private float Max(int axis) => Axis(transform.position + center, axis) + Axis(size, axis) / 2;

        private static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;

        internal bool Overlaps(BoxCollider other)
        {
            for (int axis = 0; axis < 3; axis++)
                if (Max(axis) <= other.Min(axis) || other.Max(axis) <= Min(axis))
                    return false;
            return true;
        }

        /// <summary>How far along the ray it enters this box, or null when it doesn't, or starts inside.</summary>
        internal float? Enter(Vector3 origin, Vector3 direction)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int axis = 0; axis < 3; axis++)
            {
                float o = Axis(origin, axis), d = Axis(direction, axis);
                if (d == 0)
                {
                    if (o <= Min(axis) || o >= Max(axis))
                        return null;
                    continue;
                }
                float t1 = (Min(axis) - o) / d, t2 = (Max(axis) - o) / d;
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            return near <= far && near >= 0 ? near : null;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        private static List<BoxCollider> Colliders() =>
            GameObject.scene.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<BoxCollider>()).Where(c => c.enabled).ToList();

        /// <summary>The nearest collider in the mask's layers that the ray enters within maxDistance.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (BoxCollider box in Colliders())
            {
                if ((layerMask & (1 << box.gameObject.layer)) != 0 && box.Enter(origin, direction) is float distance && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return hitInfo.collider != null;
        }

        /// <summary>Sends OnTriggerEnter to both objects of each new overlap that involves a trigger.</summary>
        internal static void Contacts()
        {
            List<BoxCollider> colliders = Colliders();
            var now = new HashSet<(BoxCollider, BoxCollider)>();
            var entered = new List<(BoxCollider, BoxCollider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    var pair = (colliders[i], colliders[j]);
                    // A pair counts when either collider is a trigger, and no Rigidbody is needed.
                    // Only OnTriggerEnter is sent, never OnTriggerStay or OnTriggerExit. Unity
                    // fires trigger messages only when one of the pair has a Rigidbody.
                    if ((pair.Item1.isTrigger || pair.Item2.isTrigger) && pair.Item1.Overlaps(pair.Item2) && now.Add(pair) && !touching.Contains(pair))
                        entered.Add(pair);
                }
            touching = now;
            foreach (var (a, b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        private static void Enter(Collider self, Collider other)
        {
            if (self.gameObject.activeInHierarchy)
                self.gameObject.Send("OnTriggerEnter", other);
        }

        internal static void Forget() => touching.Clear();
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// The camera's enabled flag is not checked. Unity returns the first enabled camera tagged
        /// MainCamera.
        /// </summary>
        public static Camera main => GameObject.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);
    }

    /// <summary>Plays nothing; it only records that it was asked to play.</summary>
    public class Animation : Behaviour
    {
        public bool isPlaying;

        public void Play() { isPlaying = true; }
    }

    public static class Application
    {
        internal static string pendingLevel;

        public static string loadedLevelName { get; internal set; } = "";

        /// <summary>Whether the game asked to quit.</summary>
        public static bool quitAsked { get; internal set; }

        /// <summary>At the end of the frame the scene is emptied and loadedLevelName becomes name.</summary>
        public static void LoadLevel(string name) { pendingLevel = name; }

        public static void Quit() { quitAsked = true; }
    }

    /// <summary>Integers by key, in memory.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when Host.Reset clears them. Unity writes
        /// PlayerPrefs to storage that lasts between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key, int defaultValue = 0) => ints.TryGetValue(key, out int value) ? value : defaultValue;

        public static void SetInt(string key, int value) { ints[key] = value; }
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();

        public static bool multiTouchEnabled { get; set; }

        public static bool GetKey(KeyCode key) => held.Contains(key);
    }

    public static class Debug
    {
        /// <summary>Draws nothing.</summary>
        public static void DrawRay(Vector3 start, Vector3 direction, Color color) { }
    }
}
