// Stand-in for Unity's UnityEngine API: only the types and members the scripts call, and a small
// frame loop (Engine) that the host (example/) and the tests drive. It is not the engine.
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

        public static implicit operator bool(Object obj) => obj != null && !obj.destroyed;

        internal Object Copy() => (Object)MemberwiseClone();

        /// <summary>Clones the object (or the component's object), its children included, as a scene root.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            GameObject clone = source.Clone(null, source.name + "(Clone)");
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            if (original is GameObject)
                return (T)(Object)clone;
            return (T)(Object)clone.components[source.components.IndexOf((Component)(Object)original)];
        }

        /// <summary>
        /// Removal happens at once, children and components first, unlike Unity, which destroys at
        /// the end of the current frame. A destroyed object then tests false.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                foreach (Transform child in go.transform.children.ToArray())
                    Destroy(child.gameObject);
                foreach (Component component in go.components.ToArray())
                    Destroy(component);
                Engine.objects.Remove(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour script && script.started)
                    Engine.Send(script, "OnDestroy");
                component.gameObject.components.Remove(component);
                Engine.components.Remove(component);
            }
            obj.destroyed = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.components.FirstOrDefault(c => type.IsInstanceOfType(c) && c.gameObject.activeInHierarchy);
        }
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public readonly Transform transform;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only the flag changes here, and no OnEnable or OnDisable is sent, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
        }

        /// <summary>
        /// Awake is never called here, unlike Unity, which calls it as the component is added to an
        /// active object. Start waits for the next Engine.Frame.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T();
            Attach(component);
            return component;
        }

        void Attach(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            Engine.components.Add(component);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>Depth first, on this object and its children, active objects only.</summary>
        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy)
                return default;
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < transform.childCount; i++)
                found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
            return found;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            return Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);
        }

        internal GameObject Clone(Transform parent, string cloneName)
        {
            // The copy is made member by member, so the clone's fields still point at the
            // original's objects. Unity's Instantiate instead redirects references inside the
            // cloned hierarchy to the clone's own parts.
            GameObject clone = new GameObject(cloneName) { tag = tag, activeSelf = activeSelf };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.rotation = transform.rotation;
            foreach (Component component in components)
            {
                Component copy = (Component)component.Copy();
                if (copy is MonoBehaviour script)
                    script.started = false;
                clone.Attach(copy);
            }
            foreach (Transform child in transform.children)
                child.gameObject.Clone(clone.transform, child.gameObject.name);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        /// <summary>Runs the routine up to its first yield now; Engine.Frame resumes it.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Resume(this, routine);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }

    /// <summary>Positions are kept local to the parent.</summary>
    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion rotation;

        public Vector3 position
        {
            // World position is just the sum of local positions up the chain, with no parent
            // rotation or scale, unlike Unity.
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        public Transform parent => parentTransform;

        public int childCount => children.Count;

        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            parentTransform?.children.Remove(this);
            parentTransform = parent;
            parent?.children.Add(this);
            if (worldPositionStays)
                position = world;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
                child.SetParent(null, true);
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

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 way = target - current;
            float distance = (float)Math.Sqrt(way.x * way.x + way.y * way.y + way.z * way.z);
            if (distance == 0 || distance <= maxDistanceDelta)
                return target;
            float part = maxDistanceDelta / distance;
            return new Vector3(current.x + way.x * part, current.y + way.y * part, current.z + way.z * part);
        }

        public override string ToString() => FormattableString.Invariant($"({x:F2}, {y:F2}, {z:F2})");
    }

    /// <summary>Nothing reads a rotation here; it is only passed along.</summary>
    public struct Quaternion
    {
        /// <summary>
        /// This always returns the default value, whatever the angles, unlike Unity, which builds
        /// the rotation.
        /// </summary>
        public static Quaternion Euler(float x, float y, float z) => new Quaternion();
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

        public static Color green => new Color(0f, 1f, 0f, 1f);
        public static Color grey => new Color(0.5f, 0.5f, 0.5f, 1f);
        public static Color white => new Color(1f, 1f, 1f, 1f);
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
    }

    public enum KeyCode { Escape, L }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keyDown == key;

        /// <summary>
        /// This behaves like GetKeyDown: it is true only in the one frame a key is given. In Unity,
        /// GetKey stays true while the key is held.
        /// </summary>
        public static bool GetKey(KeyCode key) => Engine.keyDown == key;
    }

    public enum ScreenOrientation { Landscape }

    public static class Screen
    {
        public static ScreenOrientation orientation { get; set; }
    }

    public enum RuntimePlatform { LinuxPlayer, Android }

    public static class Application
    {
        /// <summary>The host says which platform it runs as.</summary>
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static void OpenURL(string url)
        {
            Console.WriteLine("URL opened: " + url);
        }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();

        /// <summary>For the host and the tests: every preference saved.</summary>
        public static IReadOnlyDictionary<string, object> saved => values;

        public static int GetInt(string key) => values.TryGetValue(key, out object value) && value is int number ? number : 0;

        public static void SetInt(string key, int value) => values[key] = value;

        public static void SetFloat(string key, float value) => values[key] = value;

        public static void SetString(string key, string value) => values[key] = value;

        public static void DeleteAll() => values.Clear();
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class Animation : Behaviour
    {
        public void CrossFade(string animation)
        {
            Console.WriteLine("animation played on " + gameObject.name + ": " + animation);
        }
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        /// <summary>
        /// volumeScale is ignored and nothing plays, whereas Unity plays the clip scaled by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            Console.WriteLine("sound played: " + clip?.name);
        }
    }

    public class Sprite : Object
    {
    }

    public class Canvas : Behaviour
    {
    }

    public class Collider : Component
    {
    }

    public class Collision
    {
        public Collision(GameObject gameObject)
        {
            this.gameObject = gameObject;
        }

        public GameObject gameObject { get; }
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class HideInInspectorAttribute : Attribute
    {
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    /// <summary>
    /// The engine's frame, for the host and the tests: Start once on each enabled component of an
    /// active object that has not started, in the order the components were added, then Update on
    /// each, then the coroutines whose wait has run out in game time.
    /// </summary>
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static readonly List<(MonoBehaviour owner, IEnumerator routine, double wake)> routines = new List<(MonoBehaviour, IEnumerator, double)>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static double time;
        internal static KeyCode? keyDown;

        /// <summary>The scene SceneManager.LoadScene asked for, if any.</summary>
        public static string sceneAskedFor;

        /// <summary>Destroys what an earlier scene left.</summary>
        public static void NewScene()
        {
            foreach (GameObject go in objects.ToArray())
                Object.Destroy(go);
            routines.Clear();
            sceneAskedFor = null;
        }

        public static void Frame(float step, KeyCode? key = null)
        {
            Time.deltaTime = step;
            time += step;
            keyDown = key;
            foreach (MonoBehaviour script in Running())
            {
                if (!script.started)
                {
                    script.started = true;
                    Send(script, "Start");
                }
            }
            foreach (MonoBehaviour script in Running())
            {
                if (script.started)
                    Send(script, "Update");
            }
            foreach (var waiting in routines.ToArray())
            {
                if (waiting.wake <= time + 1e-6)
                {
                    routines.Remove(waiting);
                    if (waiting.owner && waiting.owner.gameObject.activeInHierarchy)
                        Resume(waiting.owner, waiting.routine);
                }
            }
            keyDown = null;
        }

        static IEnumerable<MonoBehaviour> Running()
        {
            return components.ToArray().OfType<MonoBehaviour>().Where(s => s && s.enabled && s.gameObject.activeInHierarchy);
        }

        internal static void Resume(MonoBehaviour owner, IEnumerator routine)
        {
            // A yield that is not a WaitForSeconds wakes at the current time. A routine started in
            // Start or Update therefore resumes later in the same frame, while Unity would resume
            // it on the next frame.
            if (routine.MoveNext())
                routines.Add((owner, routine, time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
        }

        /// <summary>Calls Start, Update or OnDestroy by name, private or not, where the script has it.</summary>
        internal static void Send(MonoBehaviour script, string message)
        {
            Type type = script.GetType();
            if (!messages.TryGetValue((type, message), out MethodInfo method))
                messages[(type, message)] = method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
            method?.Invoke(script, null);
        }
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Image : MonoBehaviour
    {
        public Color color = Color.white;
        public float fillAmount = 1f;
        public Sprite sprite;

        public bool IsActive() => enabled && gameObject.activeInHierarchy;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>
        /// This only records the name for the host's loop to stop on, whereas Unity would load the
        /// scene.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Console.WriteLine("scene asked for: " + sceneName);
            Engine.sceneAskedFor = sceneName;
        }
    }
}

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        public bool isStopped;
    }
}
