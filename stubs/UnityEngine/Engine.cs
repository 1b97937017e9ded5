// Stand-in for the Unity engine, which is not rebuilt here: only the members that src/ calls, and
// Engine, the host's side (frames, scene loads), that the start in example/ and the tests drive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastID;
        readonly int instanceID = ++lastID;

        public string name { get; set; }

        public int GetInstanceID() => instanceID;

        public static void Destroy(Object obj)
        {
            GameObject go = (GameObject)obj;
            if (Engine.scene.Remove(go))
            {
                foreach (Component c in go.components.ToArray())
                {
                    c.Run("OnDestroy");
                }
            }
        }

        public static void DontDestroyOnLoad(Object target) => ((GameObject)target).kept = true;
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;

        public GameObject(string name)
        {
            this.name = name;
            Engine.scene.Add(this);
            transform = AddComponent<Transform>();
        }

        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value) => activeSelf = value;

        /// <summary>Adds the component and runs its Awake at once.</summary>
        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            c.Run("Awake");
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(string type) => components.Find(c => c.GetType().Name == type);

        /// <summary>The live object of that name that is shown, as Unity finds only active objects.</summary>
        public static GameObject Find(string name) => Engine.scene.Find(g => g.name == name && g.activeInHierarchy);

        /// <summary>Calls the method, public or not, on each component that has it.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
            {
                c.Run(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        internal bool started;

        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        internal void Run(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            m?.Invoke(this, m.GetParameters().Length == 0 ? null : args);
        }
    }

    public class Transform : Component
    {
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        public static void print(object message) => Debug.Log(message);

        /// <summary>Runs the routine to its first yield; Engine.RunFrame goes on with it once its wait is over.</summary>
        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);
    }

    public class WaitForSecondsRealtime
    {
        public readonly float seconds;

        public WaitForSecondsRealtime(float seconds) => this.seconds = seconds;
    }

    public class HideInInspector : Attribute
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Application
    {
        /// <summary>The last address opened: there is no browser here.</summary>
        public static string openedURL;

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL " + url);
        }
    }

    /// <summary>The host's side: Unity's player loop and scene loads.</summary>
    public static class Engine
    {
        internal static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<(IEnumerator routine, float resumeAt)> routines = new List<(IEnumerator, float)>();

        /// <summary>The real-time clock that WaitForSecondsRealtime reads.</summary>
        static float realtime;

        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, realtime + ((routine.Current as WaitForSecondsRealtime)?.seconds ?? 0)));
            }
        }

        /// <summary>Runs one frame of the given length: Start on new components, then the coroutines whose wait is over.</summary>
        public static void RunFrame(float seconds)
        {
            realtime += seconds;
            foreach (GameObject go in scene.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.started)
                    {
                        c.started = true;
                        c.Run("Start");
                    }
                }
            }
            foreach (var r in routines.ToArray())
            {
                if (r.resumeAt <= realtime)
                {
                    routines.Remove(r);
                    Resume(r.routine);
                }
            }
        }

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep; the caller then builds the new scene.</summary>
        public static void LoadScene()
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.kept)
                {
                    Object.Destroy(go);
                }
            }
        }

        /// <summary>A fresh run: no objects, coroutines or activity calls are left from the last one.</summary>
        public static void Restart()
        {
            scene.Clear();
            routines.Clear();
            AndroidActivity.calls.Clear();
        }
    }
}
