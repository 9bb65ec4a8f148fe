// Stand-in for the Unity engine's player loop: Awake and Start, the frame's phases, coroutines,
// delayed destroys and scene loading. The host registers a builder for each scene index.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static readonly List<GameObject> objects = new();
        public static readonly List<Component> components = new();
        public static readonly Dictionary<int, Action> scenes = new();
        public static bool quit;
        internal static readonly List<(float at, Object obj)> delayed = new();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, float resume, int frame)> routines = new();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new();
        internal static bool building;
        internal static int pendingLevel = -1;
        static int frame;

        internal static void Attach(GameObject gameObject, Component component)
        {
            component.gameObject = gameObject;
            gameObject.components.Add(component);
            components.Add(component);
            Wake();
        }

        /// <summary>
        /// Runs Awake, in creation order, on every component that has not awoken and whose object
        /// is active in the hierarchy; held back while a scene is being built.
        /// </summary>
        internal static void Wake()
        {
            if (building) return;
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour m && !m.awoken && !m.destroyed && m.gameObject.activeInHierarchy)
                {
                    m.awoken = true;
                    Call(m, "Awake");
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            obj.destroyed = true;
            if (obj is GameObject gameObject)
            {
                foreach (var component in gameObject.components.ToList()) Destroy(component);
                foreach (var child in gameObject.transform.children.ToList()) Destroy(child.gameObject);
            }
            else if (obj is MonoBehaviour m && m.awoken)
            {
                Call(m, "OnDestroy");
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, string methodName) =>
            Step(owner, (IEnumerator)Method(owner.GetType(), methodName).Invoke(owner, null));

        static void Step(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((owner, routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0), frame));
        }

        /// <summary>
        /// One frame: Start, FixedUpdate (not while timeScale is 0), Update, coroutines and delayed
        /// destroys, OnGUI, then a pending scene load.
        /// </summary>
        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.fixedDeltaTime * Time.timeScale;
            Time.time += Time.deltaTime;
            Each("Start");
            if (Time.timeScale != 0) Each("FixedUpdate");
            Each("Update");
            var due = routines.FindAll(r => frame > r.frame && Time.time >= r.resume);
            routines.RemoveAll(due.Contains);
            foreach (var r in due)
                if (r.owner && r.owner.gameObject.activeInHierarchy) Step(r.owner, r.routine);
            foreach (var d in delayed.FindAll(d => Time.time >= d.at))
            {
                delayed.Remove(d);
                Object.Destroy(d.obj);
            }
            // As in Unity, OnGUI runs for the input event, where a queued click lands, then for the
            // repaint, which is what the frame draws.
            GUI.BeginFrame();
            Each("OnGUI");
            GUI.EndFrame();
            GUI.BeginFrame();
            Each("OnGUI");
            Input.down.Clear();
            if (pendingLevel >= 0) Load();
        }

        static void Each(string name)
        {
            for (int i = 0; i < components.Count; i++)
            {
                if (components[i] is MonoBehaviour m && m.awoken && !m.destroyed && m.gameObject.activeInHierarchy && m.started != (name == "Start"))
                {
                    m.started = true;
                    Call(m, name);
                }
            }
        }

        /// <summary>
        /// Destroys every object not kept by DontDestroyOnLoad, then builds the scene; its Awakes run
        /// once it is built and wired.
        /// </summary>
        static void Load()
        {
            int level = pendingLevel;
            pendingLevel = -1;
            foreach (var o in objects.ToList())
                if (o.transform.parent == null && !o.kept) Object.Destroy(o);
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            Application.loadedLevel = level;
            building = true;
            scenes[level]();
            building = false;
            Wake();
        }

        /// <summary>Destroys everything and clears prefs, time, keys and queued GUI clicks.</summary>
        public static void Reset()
        {
            foreach (var o in objects.ToList()) Object.Destroy(o);
            objects.Clear();
            components.Clear();
            delayed.Clear();
            routines.Clear();
            scenes.Clear();
            PlayerPrefs.values.Clear();
            Input.down.Clear();
            GUI.EndFrame();
            pendingLevel = -1;
            quit = building = false;
            Time.time = Time.deltaTime = 0;
            Time.timeScale = 1;
        }

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out var method)) return method;
            for (var t = type; method == null && t != null; t = t.BaseType)
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return methods[(type, name)] = method;
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        static void Call(MonoBehaviour m, string name)
        {
            try
            {
                Method(m.GetType(), name)?.Invoke(m, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }
}
