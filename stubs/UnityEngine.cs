// Stand-in for the Unity engine (UnityEngine), which can't be had here: the objects, life cycle and
// services that the game's scripts call, plus the host's side (Engine.Frame, Resources.Register,
// Input). Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        static Object Live(Object o)
        {
            return (object)o == null || o.destroyed ? null : o;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Live(o) != null;
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Builds a fresh copy of a prefab from Resources.Load; its behaviours wake before it is returned.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // Unity clones the object it is given, but this stub ignores the original's current
            // state and runs the builder stored by Resources.Register. It then wakes every queued
            // behaviour, including any queued earlier.
            GameObject copy = (original as GameObject).builder();
            Engine.AwakePending();
            return copy as T;
        }

        public static void DestroyImmediate(Object obj)
        {
            obj.Destroy();
        }

        internal virtual void Destroy()
        {
            destroyed = true;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();
        internal Func<GameObject> builder;
        bool active = true;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour behaviour)
            {
                // Unity calls Awake immediately when a behaviour is added to an active object, and
                // defers it while the object is inactive. Here every MonoBehaviour, active or not,
                // waits until the next Instantiate or Engine.Frame.
                Engine.pending.Add(behaviour);
            }
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
            {
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        /// <summary>
        /// Unity's GameObject.Find also accepts a slash-separated path; this stub matches only a
        /// whole name and returns the first active object created with it.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        /// <summary>
        /// Calls the named method, public or not, on every behaviour of this object.
        /// </summary>
        public void SendMessage(string methodName, object value)
        {
            // Unity logs an error when no receiver has the method and calls only MonoBehaviours.
            // This stub silently skips components that lack the method and also calls other
            // components that have it.
            foreach (Component component in components.ToArray())
            {
                Engine.Send(component, methodName, value);
            }
        }

        internal override void Destroy()
        {
            for (int i = transform.childCount - 1; i >= 0; i--)
            {
                transform.GetChild(i).gameObject.Destroy();
            }
            foreach (Component component in components)
            {
                Engine.Send(component, "OnDestroy");
                component.destroyed = true;
            }
            transform.SetParent(null);
            Engine.objects.Remove(this);
            destroyed = true;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
        internal readonly List<Routine> routines = new List<Routine>();

        /// <summary>
        /// Runs the routine up to its first yield now; Engine.Frame resumes it from the next frame on.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Routine running = new Routine { body = routine, owner = this, frame = Engine.frameCount };
            routines.Add(running);
            running.Step();
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }
    }

    class Routine
    {
        internal IEnumerator body;
        internal MonoBehaviour owner;
        internal int frame;
        internal float wait;

        internal void Step()
        {
            if (!body.MoveNext())
            {
                owner.routines.Remove(this);
            }
            // Unlike Unity, every yielded value other than WaitForSeconds, including other yield
            // instructions, waits just one frame.
            wait = body.Current is WaitForSeconds delay ? delay.seconds : 0;
        }
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get => parentTransform;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // The world pose composes the parents' positions and rotations; scale is not composed.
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

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
            }
        }

        public Vector3 InverseTransformDirection(Vector3 direction) => Quaternion.Inverse(rotation) * direction;
    }

    /// <summary>
    /// The host's side: the scene's objects and the frame step.
    /// </summary>
    public static class Engine
    {
        internal const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static int frameCount;

        /// <summary>
        /// Empties the scene and the registered prefabs.
        /// </summary>
        public static void Reset()
        {
            objects.Clear();
            pending.Clear();
            Resources.prefabs.Clear();
        }

        /// <summary>
        /// Calls the named method, public or not, if the component has it; the value goes to a method that takes one.
        /// </summary>
        internal static void Send(Component component, string methodName, object value = null)
        {
            MethodInfo method = component.GetType().GetMethod(methodName, Flags);
            method?.Invoke(component, method.GetParameters().Length == 0 ? null : new[] { value });
        }

        internal static void AwakePending()
        {
            while (pending.Count > 0)
            {
                MonoBehaviour behaviour = pending[0];
                pending.RemoveAt(0);
                Send(behaviour, "Awake");
            }
        }

        static bool Running(MonoBehaviour behaviour) => !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

        /// <summary>
        /// One frame: Awake for new objects, Start once, Update, then coroutines; the frame's input is cleared after.
        /// </summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            AwakePending();
            MonoBehaviour[] behaviours = Object.FindObjectsOfType<MonoBehaviour>();
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Running(b) && !b.started))
            {
                behaviour.started = true;
                Send(behaviour, "Start");
            }
            foreach (MonoBehaviour behaviour in behaviours.Where(b => Running(b) && b.started))
            {
                Send(behaviour, "Update");
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                foreach (Routine routine in behaviour.routines.ToArray())
                {
                    if (Running(behaviour) && routine.frame < frameCount && behaviour.routines.Contains(routine) && (routine.wait -= deltaTime) <= 0)
                    {
                        routine.Step();
                    }
                }
            }
            Input.Clear();
            frameCount++;
        }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

        /// <summary>
        /// The host registers a prefab as the builder that makes each copy.
        /// </summary>
        public static void Register(string path, Func<GameObject> builder)
        {
            GameObject prefab = new GameObject(path) { builder = builder };
            Engine.objects.Remove(prefab);
            prefabs[path] = prefab;
        }

        public static T Load<T>(string path) where T : Object => prefabs.TryGetValue(path, out GameObject prefab) ? prefab as T : null;
    }

    public enum KeyCode
    {
        Escape,
        LeftArrow,
        RightArrow
    }

    /// <summary>
    /// Set by the host for one frame.
    /// </summary>
    public static class Input
    {
        public static bool mouseButtonDown;
        public static bool mouseButton;
        public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>
        /// Unity tracks each mouse button separately; this stub ignores the button number and
        /// returns the same flag for every button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => mouseButtonDown;
        public static bool GetMouseButton(int button) => mouseButton;
        public static bool GetKeyDown(KeyCode key) => keysDown.Contains(key);

        internal static void Clear()
        {
            mouseButtonDown = mouseButton = false;
            keysDown.Clear();
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    /// <summary>
    /// Kept in memory for the run.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object value) ? (int)value : defaultValue;
        public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object value) ? (string)value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static void Save()
        {
        }

        public static void DeleteAll()
        {
            values.Clear();
        }
    }

    public class SerializeField : Attribute
    {
    }

    public class HideInInspector : Attribute
    {
    }
}
