// Stand-in for the Unity engine, not the engine: only the members that the scripts and the example
// host call, and the player's own part that makes the scripts run (scenes built by name, Awake,
// Start, Update and coroutines in scaled time). It draws nothing; it prints what a person would
// hear or see leave the game: each sound with its volume, each URL, print() lines, scenes, quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }

        public static Object FindObjectOfType(Type type)
        {
            return PlayerLoop.objects.Where(o => o.activeSelf).SelectMany(o => o.components).FirstOrDefault(type.IsInstanceOfType);
        }
    }

    public class AudioClip : Object { }
    public class Material : Object { }
    public class Sprite : Object { }

    public record struct Vector3(float x, float y, float z);
    public record struct Quaternion(float x, float y, float z, float w);

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            PlayerLoop.objects.Add(this);
            transform = AddComponent<Transform>();
        }

        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public void SetActive(bool value) => activeSelf = value;

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Quaternion rotation;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        /// <summary>
        /// Runs the routine to its first yield now; the player resumes it when its wait is over.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => PlayerLoop.Resume(routine);
    }

    public class Camera : Behaviour
    {
        /// <summary>
        /// This gives the first camera on an active object, ignoring tag and enabled. Unity's gives
        /// the first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectOfType(typeof(Camera)) as Camera;
    }

    public class SkinnedMeshRenderer : Component
    {
        public Material material;
    }

    public class AudioSource : Behaviour
    {
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => PlayClipAtPoint(clip, position, 1);

        public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume)
        {
            Console.WriteLine("sound " + clip.name + " at volume " + volume * AudioListener.volume);
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public static class Application
    {
        public static bool hasQuit { get; private set; }

        public static void OpenURL(string url) => Console.WriteLine("open " + url);

        public static void Quit()
        {
            Console.WriteLine("quit");
            hasQuit = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints, held in memory for this process. Unity's PlayerPrefs also keeps floats and
        /// strings and saves them to disk.
        /// </summary>
        internal static readonly SortedDictionary<string, int> ints = new SortedDictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float fixedDeltaTime = 0.02f;
    }

    public enum KeyCode
    {
        Escape = 27
    }

    public static class Input
    {
        internal static KeyCode? held;

        public static bool GetKeyDown(KeyCode key) => held == key;
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public static class Mathf
    {
        public static float Lerp(float a, float b, float t) => a + (b - a) * Math.Clamp(t, 0, 1);
    }

    public class SpaceAttribute : Attribute { }
    public class HideInInspector : Attribute { }

    /// <summary>
    /// The Unity player's part: scenes registered by name and built when loaded, and one frame at a
    /// time, in which a load asked for earlier swaps the scene, then Start, Update and coroutines run.
    /// </summary>
    public static class PlayerLoop
    {
        public const float frameTime = 0.02f;

        static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static readonly List<(IEnumerator routine, double until)> routines = new List<(IEnumerator, double)>();
        internal static List<GameObject> objects = new List<GameObject>();
        internal static string scene, pending;
        static double time;

        public static void Register(string name, Action build) => scenes[name] = build;

        internal static void Load(string name)
        {
            if (scenes.ContainsKey(name))
                pending = name;
            else
                Console.WriteLine("Scene '" + name + "' couldn't be loaded: it is not in the build");
        }

        internal static List<MonoBehaviour> Live()
        {
            return objects.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<MonoBehaviour>().Where(b => b.enabled).ToList();
        }

        public static void Frame()
        {
            if (pending != null)
            {
                scene = pending;
                pending = null;
                objects = new List<GameObject>();
                routines.Clear();
                Console.WriteLine("scene " + scene);
                scenes[scene]();
                // Awake runs here once the builder is done, or at the next frame for later
                // objects. Unity calls it inside AddComponent on an active object.
                foreach (var b in Live())
                    Awake(b);
            }
            foreach (var b in Live().Where(b => !b.started))
            {
                Awake(b);
                b.started = true;
                Call(b, "Start");
            }
            foreach (var b in Live().Where(b => b.started))
                Call(b, "Update");
            Input.held = null;
            time += frameTime * Time.timeScale;
            foreach (var r in routines.Where(r => r.until <= time).ToList())
            {
                routines.Remove(r);
                Resume(r.routine);
            }
        }

        static void Awake(MonoBehaviour b)
        {
            if (!b.awoken)
                Call(b, "Awake");
            b.awoken = true;
        }

        internal static void Resume(IEnumerator routine)
        {
            Guard(() =>
            {
                if (routine.MoveNext())
                    routines.Add((routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            });
        }

        static void Call(MonoBehaviour b, string method)
        {
            var m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m != null)
                Guard(() => m.Invoke(b, null));
        }

        /// <summary>
        /// As the player does, an exception in a script is logged in one line and the game goes on.
        /// </summary>
        public static void Guard(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                var cause = (e as TargetInvocationException)?.InnerException ?? e;
                Console.WriteLine(cause.GetType().Name + ": " + cause.Message);
            }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static void LoadScene(string sceneName) => PlayerLoop.Load(sceneName);

        public static Scene GetActiveScene() => new Scene { name = PlayerLoop.scene };
    }
}
