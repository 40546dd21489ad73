// Stand-in for the Unity engine: only the members this game calls, with the engine's rules for
// Awake, Start, Update, coroutines, Destroy and scene loads, and the frame loop (Engine) that a
// host drives. No rendering, no transform composition through parents, no physics beyond a ray
// test against box colliders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// The frame loop: a host posts taps and runs frames with a time step.
    /// </summary>
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<(Object target, float time)> destroys = new List<(Object, float)>();
        internal static int frameCount;

        public static void Tap(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.tapped = true;
        }

        public static void Run(float seconds, float step = 1f / 60)
        {
            for (int frame = (int) MathF.Round(seconds / step); frame > 0; frame--)
            {
                Frame(step);
            }
        }

        /// <summary>
        /// Only Awake, Start and Update are ever called on behaviours, with coroutines and delayed
        /// destroys after them; unlike Unity, FixedUpdate, LateUpdate, OnEnable, OnDisable and the
        /// other message methods never run.
        /// </summary>
        public static void Frame(float step)
        {
            frameCount++;
            Time.deltaTime = step;
            Time.time += step;
            MonoBehaviour[] behaviours = objects.SelectMany(o => o.components).OfType<MonoBehaviour>().ToArray();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.running && !behaviour.started)
                {
                    behaviour.started = true;
                    behaviour.call("Start");
                }
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.running && behaviour.started)
                {
                    behaviour.call("Update");
                }
            }

            // Coroutines resume after every Update, and not in the frame that started them.
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner.running)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frameCount && (routine.waited += step) >= routine.wait)
                {
                    routine.step();
                }
            }

            foreach ((Object target, float time) due in destroys.Where(d => d.time <= Time.time).ToArray())
            {
                destroys.Remove(due);
                Object.destroyNow(due.target);
            }

            SceneManager.finishLoad();
            Input.tapped = false;
        }
    }

    internal class Routine
    {
        internal MonoBehaviour owner;
        internal IEnumerator body;
        internal float wait, waited;
        internal int frame;

        internal void step()
        {
            frame = Engine.frameCount;
            waited = 0;
            if (!body.MoveNext())
            {
                Engine.routines.Remove(this);
                return;
            }

            // Any yielded value other than WaitForSeconds resumes after one frame here, whereas
            // Unity waits on a yielded IEnumerator until it finishes.
            wait = body.Current is WaitForSeconds pause ? pause.seconds : 0;
        }
    }

    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; }

        public static void Destroy(Object target, float t = 0)
        {
            Engine.destroys.Add((target, Time.time + t));
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((target as Component)?.gameObject ?? (GameObject) target).kept = true;
        }

        /// <summary>
        /// Only the name plus (Clone), tag, position, rotation and scale are copied, and the
        /// original must be a GameObject; Unity's Instantiate also copies every component and child
        /// and accepts any Object.
        /// </summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject;
            GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag };
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            copy.transform.localScale = source.transform.localScale;
            return copy as T;
        }

        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }

        /// <summary>
        /// Destruction here calls no OnDisable or OnDestroy, unlike Unity; children go first, and
        /// every component of a destroyed GameObject then counts as null.
        /// </summary>
        internal static void destroyNow(Object target)
        {
            if (target is GameObject gameObject)
            {
                foreach (Transform child in gameObject.transform.children.ToArray())
                {
                    destroyNow(child.gameObject);
                }

                gameObject.transform.SetParent(null);
                gameObject.components.ForEach(part => part.destroyed = true);
                Engine.objects.Remove(gameObject);
            }
            else if (target is Component component)
            {
                component.gameObject.components.Remove(component);
            }

            target.destroyed = true;
        }

        // A destroyed object compares equal to null, as in the engine.
        public static bool operator ==(Object a, Object b)
        {
            bool aMissing = (object) a == null || a.destroyed;
            bool bMissing = (object) b == null || b.destroyed;
            return aMissing || bMissing ? aMissing && bMissing : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => base.Equals(other);

        public override int GetHashCode() => base.GetHashCode();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool kept;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, true)
        {
        }

        // Assets loaded from Resources are not part of any scene.
        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (inScene)
            {
                Engine.objects.Add(this);
            }
        }

        public Transform transform { get; }

        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// The name is matched whole; Unity's GameObject.Find treats a name containing a slash as a
        /// path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component
        {
            T component = Activator.CreateInstance<T>();
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy)
            {
                (component as MonoBehaviour)?.awake();
            }

            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            activeSelf = value;
            if (activeInHierarchy)
            {
                awaken();
            }
        }

        // Awake runs once, when an object first becomes active.
        void awaken()
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.awake();
            }

            foreach (Transform child in transform.children.Where(c => c.gameObject.activeSelf).ToArray())
            {
                child.gameObject.awaken();
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform => gameObject.transform;

        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        public bool CompareTag(string tag) => gameObject.CompareTag(tag);
    }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position { get; set; }

        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Quaternion localRotation
        {
            get => rotation;
            set => rotation = value;
        }

        // The angles that Quaternion.Euler turns back into this rotation, each in [0, 360).
        public Vector3 localEulerAngles
        {
            get
            {
                Quaternion q = rotation;
                float degrees(float radians) => (radians * 180 / MathF.PI + 360) % 360;
                return new Vector3(
                    degrees(MathF.Asin(Math.Clamp(2 * (q.w * q.x - q.y * q.z), -1, 1))),
                    degrees(MathF.Atan2(2 * (q.w * q.y + q.x * q.z), 1 - 2 * (q.x * q.x + q.y * q.y))),
                    degrees(MathF.Atan2(2 * (q.w * q.z + q.x * q.y), 1 - 2 * (q.x * q.x + q.z * q.z))));
            }
        }

        public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

        public Transform parent { get; private set; }

        public void SetParent(Transform value)
        {
            parent?.children.Remove(this);
            parent = value;
            value?.children.Add(this);
        }

        // Finds a child by path ("a/b"), inactive ones too.
        public Transform Find(string path)
        {
            Transform found = this;
            foreach (string name in path.Split('/'))
            {
                found = found?.children.FirstOrDefault(child => child.name == name);
            }

            return found;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        internal bool running => !destroyed && gameObject.activeInHierarchy;

        internal void awake()
        {
            if (!awoken)
            {
                awoken = true;
                call("Awake");
            }
        }

        // The engine finds Awake, Start and Update by name, private ones too.
        internal void call(string method)
        {
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                ?.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }

        // The body runs at once up to its first yield.
        public void StartCoroutine(IEnumerator body)
        {
            Routine routine = new Routine { owner = this, body = body };
            Engine.routines.Add(routine);
            routine.step();
        }

        public static void print(object message) => Debug.Log(message);
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }

        public static float time { get; internal set; }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        internal static bool tapped;

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>
        /// Only button 0 is ever reported down, and only during the frame after Engine.Tap; Unity
        /// reports any pressed button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => tapped && button == 0;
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

        public float this[int axis] => axis == 0 ? x : axis == 1 ? y : z;

        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);

        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);

        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

        // Equal within 1e-5, as in the engine.
        public static bool operator ==(Vector3 a, Vector3 b) => (a - b).magnitude < 1e-5f;

        public static bool operator !=(Vector3 a, Vector3 b) => !(a == b);

        public override bool Equals(object other) => other is Vector3 v && this == v;

        public override int GetHashCode() => (x, y, z).GetHashCode();

        public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
        {
            Vector3 towards = target - current;
            float distance = towards.magnitude;
            return distance <= maxDistanceDelta ? target : current + towards * (maxDistanceDelta / distance);
        }
    }

    public struct Quaternion
    {
        public float x, y, z, w;

        public Quaternion(float x, float y, float z, float w)
        {
            this.x = x;
            this.y = y;
            this.z = z;
            this.w = w;
        }

        public static Quaternion identity => new Quaternion(0, 0, 0, 1);

        // Turns z degrees about z, then x about x, then y about y, as the engine does.
        public static Quaternion Euler(Vector3 angles)
        {
            const float radians = MathF.PI / 180;
            return from(System.Numerics.Quaternion.CreateFromYawPitchRoll(angles.y * radians, angles.x * radians, angles.z * radians));
        }

        public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
        {
            return from(System.Numerics.Quaternion.Slerp(a.numerics, b.numerics, Math.Clamp(t, 0, 1)));
        }

        System.Numerics.Quaternion numerics => new System.Numerics.Quaternion(x, y, z, w);

        static Quaternion from(System.Numerics.Quaternion q) => new Quaternion(q.X, q.Y, q.Z, q.W);

        public override string ToString() => $"({x:F2}, {y:F2}, {z:F2}, {w:F2})";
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
        public Collider collider { get; internal set; }

        public float distance { get; internal set; }
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
    }

    public static class Physics
    {
        // The nearest box the ray enters; boxes are scaled but not turned.
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                float near = 0, far = float.PositiveInfinity;
                for (int axis = 0; axis < 3; axis++)
                {
                    float half = MathF.Abs(box.size[axis] * box.transform.localScale[axis]) / 2;
                    float low = (box.transform.position[axis] - half - ray.origin[axis]) / ray.direction[axis];
                    float high = (box.transform.position[axis] + half - ray.origin[axis]) / ray.direction[axis];
                    near = MathF.Max(near, MathF.Min(low, high));
                    far = MathF.Min(far, MathF.Max(low, high));
                }

                if (near <= far && (hit.collider == null || near < hit.distance))
                {
                    hit = new RaycastHit { collider = box, distance = near };
                }
            }

            return hit.collider != null;
        }
    }

    /// <summary>
    /// An orthographic camera looking along +z at a 720 x 1280 screen, 100 pixels to a unit.
    /// </summary>
    public class Camera : Component
    {
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(camera => camera.CompareTag("MainCamera"));

        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(transform.position + new Vector3(position.x - 360, position.y - 640, 0) * 0.01f, new Vector3(0, 0, 1));
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 offset = position - transform.position;
            return new Vector3(offset.x * 100 + 360, offset.y * 100 + 640, offset.z);
        }
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    /// <summary>
    /// The audio device is not there: a clip played is logged.
    /// </summary>
    public class AudioSource : Component
    {
        public void PlayOneShot(AudioClip clip)
        {
            Debug.Log(clip == null ? "PlayOneShot was called with a null AudioClip" : "sound: " + clip.name);
        }
    }

    public static class Resources
    {
        // An asset is a blank one of its type where a placeholder file of that name stands in the
        // Resources folder beside the program.
        public static T Load<T>(string path) where T : Object
        {
            if (!Directory.EnumerateFiles(Path.Combine(AppContext.BaseDirectory, "Resources"), path + ".*").Any())
            {
                return null;
            }

            Object asset = typeof(T) == typeof(GameObject) ? new GameObject(path, false) : (Object) Activator.CreateInstance(typeof(T));
            asset.name = path;
            return (T) asset;
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.txt beside the program, a key=value line each.
    /// </summary>
    public static class PlayerPrefs
    {
        static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");

        static Dictionary<string, int> read()
        {
            return File.Exists(path)
                ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => read().GetValueOrDefault(key);

        /// <summary>
        /// Each SetInt rewrites the file at once; Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting writes them.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = read();
            prefs[key] = value;
            File.WriteAllLines(path, prefs.Select(pair => pair.Key + "=" + pair.Value));
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }

    public class Button : Component
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private UnityAction listeners;

        public void AddListener(UnityAction call) => listeners += call;

        /// <summary>
        /// Only listeners added by AddListener run; Unity's Invoke also calls the persistent
        /// listeners set in the Inspector.
        /// </summary>
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode
    {
        Single,
    }

    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        static string active = "", pending;

        public static event Action<Scene, LoadSceneMode> sceneLoaded;

        public static Scene GetActiveScene() => new Scene { name = active };

        // The load happens at the end of the frame.
        public static void LoadScene(string sceneName) => pending = sceneName;

        // Objects not kept by DontDestroyOnLoad go; the scene's own are built.
        internal static void finishLoad()
        {
            if (pending == null)
            {
                return;
            }

            foreach (GameObject root in Engine.objects.Where(o => o.transform.parent == null && !o.kept).ToArray())
            {
                Object.destroyNow(root);
            }

            active = pending;
            pending = null;
            Scenes.build(active);
            sceneLoaded?.Invoke(GetActiveScene(), LoadSceneMode.Single);
        }
    }
}

// GameManager.cs names this namespace but calls nothing in it.
namespace UnityEngine.SocialPlatforms
{
}
