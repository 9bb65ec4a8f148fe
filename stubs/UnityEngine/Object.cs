// Stand-in for the Unity engine's object model: Object, GameObject, Component, Transform and
// MonoBehaviour, with only the members that src/, stubs/ and example/ call. Engine.cs runs them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
#pragma warning disable CS0660, CS0661
    /// <summary>
    /// A Component or any other non-GameObject is shallow-copied here with no GameObject of its
    /// own, unlike Unity, which copies the component's whole GameObject and returns the matching
    /// component of that copy.
    /// </summary>
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null and converts to false.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);

        public static void Destroy(Object obj)
        {
            if (obj) Engine.Destroy(obj);
        }

        public static void Destroy(Object obj, float t) => Engine.delayed.Add((Time.time + t, obj));

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        /// <summary>
        /// Clones a GameObject with its children and components, keeping its active state, with no
        /// parent; any other object is copied field by field.
        /// </summary>
        public static Object Instantiate(Object original)
        {
            if (original is not GameObject source) return (Object)original.MemberwiseClone();
            bool building = Engine.building;
            Engine.building = true;
            var copy = CloneTree(source, null);
            Engine.building = building;
            Engine.Wake();
            return copy;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var copy = Instantiate(original);
            ((GameObject)copy).transform.position = position;
            return copy;
        }

        static GameObject CloneTree(GameObject source, Transform parent)
        {
            var copy = new GameObject(parent == null ? source.name + "(Clone)" : source.name) { active = source.active };
            copy.transform.parent = parent;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            foreach (var component in source.components.Where(c => c is not Transform))
            {
                var clone = (Component)component.MemberwiseClone();
                if (clone is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                Engine.Attach(copy, clone);
            }
            foreach (var child in source.transform.children) CloneTree(child.gameObject, copy.transform);
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.components.OfType<T>().Where(c => !c.destroyed && c.gameObject.activeInHierarchy).ToArray();
    }

    public class GameObject : Object
    {
        internal bool active = true, kept;
        internal readonly List<Component> components = new();
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            active = value;
            if (value) Engine.Wake();
        }

        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component
        {
            var component = Activator.CreateInstance<T>();
            Engine.Attach(this, component);
            return component;
        }

        /// <summary>Only objects active in the hierarchy are found.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new();
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Transform parent
        {
            get => parentTransform;
            // Setting parent keeps localPosition, so the world position shifts with the new
            // parent, unlike Unity, whose parent setter keeps the world position and changes the
            // local one.
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            // Only parent positions add up here, while Unity also applies each parent's rotation
            // and scale.
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        /// <summary>Direct children only, inactive ones too.</summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        public void StartCoroutine(string methodName) => Engine.StartCoroutine(this, methodName);
    }

    public class ScriptableObject : Object { }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }
}
