// Stand-in for the Unity engine (UnityEngine), which is not rebuilt here: the members that the scripts
// and the example call, and the player's frame loop (Player) that runs the scripts of the loaded scene.
// Transforms move and turn by adding (rotations are kept as Euler angles), the camera projects
// orthographically along +z, one screen unit a world unit, and a BoxCollider is a unit box at its object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;

        /// <summary>
        /// Only a null check, unlike Unity, where a destroyed object also converts to false.
        /// </summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null);
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>(false).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !gameObject.activeInHierarchy)
            {
                return new T[0];
            }
            return gameObject.GetComponents<T>()
                .Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public void StartCoroutine(IEnumerator routine) => Player.StartCoroutine(routine);
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            transform = (Transform)AddComponent(types.Contains(typeof(RectTransform)) ? typeof(RectTransform) : typeof(Transform));
            foreach (var type in types.Where(t => t != typeof(RectTransform)))
            {
                AddComponent(type);
            }
            Player.objects.Add(this);
        }

        public bool activeSelf => active;

        public bool activeInHierarchy => active && (!transform.parent || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Only sets the flag, unlike Unity, which also calls OnEnable or OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value) => active = value;

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            return component;
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        public List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>
        /// Keeps localPosition, so the world position moves with the new parent, unlike Unity,
        /// whose parent setter keeps the world position, rotation and scale.
        /// </summary>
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
            // Ignores the parent's rotation and scale, which Unity applies.
            get => parent ? parent.position + localPosition : localPosition;
            set => localPosition = parent ? value - parent.position : value;
        }

        public Quaternion rotation
        {
            get => parent ? Quaternion.Euler(parent.rotation.eulerAngles + localRotation.eulerAngles) : localRotation;
            set => localRotation = parent ? Quaternion.Euler(value.eulerAngles - parent.rotation.eulerAngles) : value;
        }

        public void Rotate(Vector3 axis, float angle) => localRotation = Quaternion.Euler(localRotation.eulerAngles + axis * angle);
    }

    public class RectTransform : Transform
    {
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
        public static Vector3 forward => new Vector3(0, 0, 1);

        public float this[int i] => i == 0 ? x : i == 1 ? y : z;

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        public override string ToString() => $"({x}, {y}, {z})";
    }

    public struct Quaternion
    {
        public Vector3 eulerAngles;

        public static Quaternion Euler(Vector3 euler) => new Quaternion { eulerAngles = euler };
    }

    public struct Color
    {
        public static Color green, red;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
        public Vector3 point;
    }

    public class Camera : Behaviour
    {
        public static Camera main => Player.objects.Where(o => o.tag == "MainCamera" && o.activeInHierarchy)
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position + new Vector3(position.x, position.y, 0), Vector3.forward);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = default;
            var nearest = float.MaxValue;
            foreach (var box in Player.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<BoxCollider>()).Where(b => b.enabled))
            {
                float near = 0, far = float.MaxValue;
                for (int i = 0; i < 3; i++)
                {
                    float o = ray.origin[i], d = ray.direction[i], min = box.transform.position[i] - 0.5f, max = min + 1;
                    if (d == 0)
                    {
                        far = o < min || o > max ? -1 : far;
                        continue;
                    }
                    near = Math.Max(near, Math.Min((min - o) / d, (max - o) / d));
                    far = Math.Min(far, Math.Max((min - o) / d, (max - o) / d));
                }
                if (near <= far && near < nearest)
                {
                    nearest = near;
                    hitInfo = new RaycastHit { collider = box, point = ray.origin + ray.direction * near };
                }
            }
            return hitInfo.collider;
        }
    }

    public class Collider : Behaviour
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Renderer : Behaviour
    {
    }

    public static class Debug
    {
        public static void Log(object message) => Player.log.Add(message.ToString());

        /// <summary>
        /// Draws nothing, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration = 0)
        {
        }
    }

    // Fed by the host once a frame: the left button's press and where it was.
    public static class Input
    {
        public static bool leftButtonDown;
        public static Vector3 mousePosition;

        public static bool GetMouseButtonDown(int button) => button == 0 && leftButtonDown;
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying;

        /// <summary>
        /// isPlaying stays true from here on, unlike Unity, where it turns false once the clip
        /// ends.
        /// </summary>
        public void Play() => isPlaying = true;
    }

    public class AudioClip : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class TextAsset : Object
    {
        public string text;
    }

    // Resources/NAME.txt beside the build output, as a TextAsset.
    public static class Resources
    {
        /// <summary>
        /// Only .txt files, each as a TextAsset whatever type is asked for, unlike Unity, which
        /// loads any asset type from a Resources folder.
        /// </summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
            return File.Exists(file) ? new TextAsset { name = path, text = File.ReadAllText(file) } : null;
        }
    }

    // A bundle is a zip archive whose entries are its assets, by asset name; each loads as an AudioClip.
    public class AssetBundle : Object
    {
        ZipArchive archive;

        internal AssetBundle(byte[] bytes) => archive = new ZipArchive(new MemoryStream(bytes));

        public Object LoadAsset(string name) => archive.GetEntry(name) == null ? null : new AudioClip { name = name };

        /// <summary>
        /// The argument is ignored; only the archive is closed.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects) => archive.Dispose();
    }

    // Fetches its URL when made: file:// from disk, http through the machine's proxy setting (http_proxy).
    public class WWW : IDisposable
    {
        public byte[] bytes;
        public string error;
        AssetBundle bundle;

        /// <summary>
        /// The whole fetch happens in the constructor, unlike Unity's WWW, which downloads in the
        /// background until isDone.
        /// </summary>
        public WWW(string url)
        {
            try
            {
                var uri = new Uri(url);
                if (uri.IsFile)
                {
                    bytes = File.ReadAllBytes(uri.LocalPath);
                    return;
                }
                using var client = new HttpClient();
                var response = client.GetAsync(uri).Result;
                if (response.IsSuccessStatusCode)
                {
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                }
                else
                {
                    error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
        }

        public AssetBundle assetBundle => bundle ?? (bytes == null ? null : bundle = new AssetBundle(bytes));

        public void Dispose() => bytes = null;
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaLocalAreaNetwork
    }

    public enum ThreadPriority
    {
        Low,
        Normal
    }

    public static class Application
    {
        static string dataPath = Path.Combine(AppContext.BaseDirectory, "persistentDataPath");
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
        // The build index that a script asked for, for the host to load; -1 when none.
        public static int requestedLevel = -1;

        /// <summary>
        /// Settable here, unlike Unity, where it is read-only; the getter creates the folder.
        /// </summary>
        public static string persistentDataPath
        {
            get => Directory.CreateDirectory(dataPath).FullName;
            set => dataPath = value;
        }

        public static void LoadLevel(int index) => requestedLevel = index;
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Kept in memory only, unlike Unity, which keeps them across runs.
        /// </summary>
        static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static int GetInt(string key) => ints.TryGetValue(key, out var value) ? value : 0;

        public static void SetInt(string key, int value) => ints[key] = value;
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public static class Mathf
    {
        public static float Round(float f) => (float)Math.Round(f);
    }

    // The player: the objects of the loaded scene and the frame loop. Each frame, every enabled
    // MonoBehaviour on an active object gets Start once before its first Update, then Update; then the
    // coroutines go on from their last yield. What a script throws is logged and the loop goes on.
    public static class Player
    {
        public static List<GameObject> objects = new List<GameObject>();
        public static List<string> log = new List<string>();
        static List<IEnumerator> coroutines = new List<IEnumerator>();
        static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();

        public static void Clear()
        {
            objects.Clear();
            coroutines.Clear();
            started.Clear();
        }

        public static void Frame()
        {
            // A fixed 1/30 s, unlike Unity, which measures the time since the last frame.
            Time.deltaTime = 1f / 30;
            // Only Start and Update are called; Unity also calls Awake, OnEnable, LateUpdate and
            // others.
            var scripts = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).Where(s => s.enabled).ToList();
            var waiting = coroutines.ToList();
            foreach (var script in scripts.Where(s => started.Add(s)))
            {
                Call(script, "Start");
            }
            foreach (var script in scripts)
            {
                Call(script, "Update");
            }
            waiting.ForEach(Step);
            Input.leftButtonDown = false;
        }

        internal static void StartCoroutine(IEnumerator routine)
        {
            coroutines.Add(routine);
            Step(routine);
        }

        static void Step(IEnumerator routine)
        {
            if (!Run(routine.MoveNext))
            {
                coroutines.Remove(routine);
            }
        }

        static void Call(MonoBehaviour script, string method) => Run(() =>
        {
            script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(script, null);
            return true;
        });

        static bool Run(Func<bool> action)
        {
            try
            {
                return action();
            }
            catch (Exception e)
            {
                var cause = e.GetBaseException();
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
                return false;
            }
        }
    }
}
