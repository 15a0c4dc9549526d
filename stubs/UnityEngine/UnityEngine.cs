// A stand-in for the Unity engine, not Unity's code: no rendering, physics or sound. It holds only the members of
// UnityEngine, UnityEngine.UI and UnityEngine.SceneManagement that the game's scripts call, and Host, the stand-in's
// own frame loop and scene registry for the program that runs the scripts in Unity's place.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public record struct Vector2(float x, float y);

    public record struct Vector3(float x, float y, float z);

    public enum KeyCode { A, D, R, Space, Return, LeftArrow, RightArrow, UpArrow }

    public static class Time
    {
        public static float timeScale = 1, deltaTime;
    }

    public static class Input
    {
        internal static KeyCode[] held = { }, down = { };
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Random
    {
        public static int Range(int min, int max) => System.Random.Shared.Next(min, max);
        /// <summary>
        /// Here the result never reaches max, while Unity's float Range can return max.
        /// </summary>
        public static float Range(float min, float max) => min + (max - min) * System.Random.Shared.NextSingle();
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public static GameObject Instantiate(GameObject original, Transform parent)
        {
            var copy = new GameObject { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.position = original.transform.position;
            copy.transform.parent = parent;
            // Only the original's own components are copied, shallowly, and its children are not.
            // Unity clones the whole hierarchy.
            foreach (var c in original.components) copy.components.Add(c.CopyTo(copy));
            return copy;
        }

        // Takes effect at the end of the frame, as in Unity.
        public static void Destroy(GameObject obj) => Host.destroyed.Add(obj);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public readonly Transform transform;
        internal readonly List<Component> components = new();
        bool active = true;

        public GameObject()
        {
            transform = new Transform { gameObject = this };
            Host.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => active = value;
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        // Calls the method of that name, private ones too, on each MonoBehaviour of the object.
        public void SendMessage(string methodName, object value)
        {
            // A method name no behaviour defines does nothing here, while Unity logs an error for
            // a message with no receiver.
            foreach (var b in components.OfType<MonoBehaviour>().ToArray()) Host.Call(b, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var c = (Component)MemberwiseClone();
            c.gameObject = owner;
            if (c is MonoBehaviour m) m.started = false;
            return c;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        Transform parentTransform;
        readonly List<Transform> children = new();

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

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void Translate(float x, float y, float z) => position = new Vector3(position.x + x, position.y + y, position.z + z);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;
    }

    public class AudioSource : Behaviour
    {
        // The stand-in's own: with no sound device, Play only records that it played.
        public bool played;
        public void Play() => played = true;
    }

    public class SpriteRenderer : Component
    {
        public bool flipX;
    }

    public class Collider2D : Behaviour { }

    public class BoxCollider2D : Collider2D { }

    public struct ContactPoint2D
    {
        public Vector2 normal;
    }

    public class Collision2D
    {
        public GameObject gameObject;
        public ContactPoint2D[] contacts;
    }

    // The stand-in's own: what the Unity player does around the scripts.
    public static class Host
    {
        public static readonly Dictionary<string, Action> Scenes = new();
        internal static readonly List<GameObject> objects = new(), destroyed = new();
        internal static string pending;

        // Runs one frame: a pending scene load, the keys, deltaTime, Start once and Update, then what was destroyed goes.
        public static void Frame(float seconds, KeyCode[] held, KeyCode[] down)
        {
            if (pending != null)
            {
                objects.Clear();
                destroyed.Clear();
                var build = Scenes[pending];
                pending = null;
                build();
            }
            Input.held = held;
            Input.down = down;
            Time.deltaTime = seconds * Time.timeScale;
            foreach (var b in objects.SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray())
            {
                if (!b.enabled || !b.gameObject.activeInHierarchy) continue;
                if (!b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
                Call(b, "Update");
            }
            foreach (var g in destroyed)
            {
                objects.Remove(g);
                g.transform.parent = null;
            }
            destroyed.Clear();
        }

        // As Unity's console does, an exception in a script is written out and the frame goes on.
        internal static void Call(MonoBehaviour b, string name, params object[] args)
        {
            try { b.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(b, args); }
            catch (TargetInvocationException e) { Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message); }
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Takes effect at the next frame: every object of the scene goes and the named scene is built anew.
        public static void LoadScene(string sceneName) => Host.pending = sceneName;
    }
}
