// Stand-in for the Unity engine: only the members that the game's scripts call, with the engine's
// behaviour where a job rests on it. Engine runs the frames for the host in player/.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object compares equal to null and is false as a bool.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Only a GameObject can be copied here: a component passed as original reaches Engine.Copy
        /// as null and throws. Unity clones the component's whole object and returns the clone's
        /// matching component.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent = null) where T : Object
        {
            GameObject copy = Engine.Copy(original as GameObject, parent);
            Engine.Wake(copy);
            return copy as T;
        }
        public static void Destroy(Object obj, float t = 0)
        {
            Engine.doomed.Add((obj, Time.time + t));
        }
    }

    public class GameObject : Object
    {
        internal static List<GameObject> all = new List<GameObject>();
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";
        bool active = true;

        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            transform.parent = parent;
            parent?.children.Add(transform);
            all.Add(this);
        }
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Only the flag changes here. A newly active object gets Awake at the next Engine.Frame
        /// and gets no OnEnable or OnDisable, while Unity runs these inside SetActive.
        /// </summary>
        public void SetActive(bool value)
        {
            active = value;
        }
        public T GetComponent<T>()
        {
            return components.OfType<T>().FirstOrDefault();
        }
        /// <summary>
        /// Awake waits for the next Engine.Frame here, while Unity calls it inside AddComponent
        /// when the object is active.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal virtual Component Copy() => (Component)MemberwiseClone();
    }

    public class Transform : Component, IEnumerable
    {
        public Transform parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 eulerAngles;

        /// <summary>
        /// Parent offsets are added with no rotation or scale, unlike Unity, where a turned parent
        /// also turns its children's positions.
        /// </summary>
        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        // By index, so children added while iterating don't throw.
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++)
            {
                yield return children[i];
            }
        }
        /// <summary>
        /// This moves along world axes here, while Unity's Translate with no Space argument moves
        /// along the object's own rotated axes.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            localPosition += translation;
        }
        /// <summary>
        /// Angles about each axis are just summed here. Unity composes the new rotation with the
        /// current one, so results differ once two axes are involved.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            eulerAngles += axis * angle;
        }
        /// <summary>
        /// The axis is used as given, so its length must be 1, while Unity normalises it first.
        /// </summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            // Rodrigues' rotation of the offset from point about the unit axis.
            double t = angle * Math.PI / 180;
            float c = (float)Math.Cos(t), s = (float)Math.Sin(t);
            Vector3 v = position - point, k = axis;
            Vector3 cross = new Vector3(k.y * v.z - k.z * v.y, k.z * v.x - k.x * v.z, k.x * v.y - k.y * v.x);
            float dot = k.x * v.x + k.y * v.y + k.z * v.z;
            position = point + v * c + cross * s + k * (dot * (1 - c));
            eulerAngles += axis * angle;
        }
    }

    public class MonoBehaviour : Component
    {
        internal bool awoken, started;

        /// <summary>
        /// Coroutines here keep running after their object is deactivated or destroyed, while Unity
        /// stops them then.
        /// </summary>
        public void StartCoroutine(IEnumerator routine)
        {
            Engine.Step(routine);
        }
        public void Invoke(string methodName, float time)
        {
            StartCoroutine(InvokeLater(methodName, time));
        }
        IEnumerator InvokeLater(string methodName, float time)
        {
            yield return new WaitForSeconds(time);
            Engine.Call(this, methodName);
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class WaitForEndOfFrame
    {
    }

    public class Material : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Renderer : Component
    {
        public Material material;
        public Vector3 size;
        public Bounds bounds => new Bounds(transform.position, size);
    }

    // A box around the object's position; it ignores rotation.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new Vector3(1, 1, 1);
        public Bounds bounds => new Bounds(transform.position, size);
    }

    public class MeshCollider : Collider
    {
    }

    public class AudioSource : Component
    {
        public bool mute;
        /// <summary>
        /// This prints the object's name instead of playing a clip, and prints nothing when muted.
        /// </summary>
        public void Play()
        {
            if (!mute)
            {
                Console.WriteLine("sound: " + gameObject.name);
            }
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
        public static Vector3 forward => new Vector3(0, 0, 1);
        public static Vector3 back => new Vector3(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size)
        {
            this.center = center;
            this.size = size;
        }
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static Color white => new Color(1, 1, 1);
        public static Color yellow => new Color(1, 0.92f, 0.016f);
    }

    public struct Color32
    {
        public byte r, g, b, a;
        public Color32(byte r, byte g, byte b, byte a)
        {
            this.r = r;
            this.g = g;
            this.b = b;
            this.a = a;
        }
        public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
    }

    public static class Mathf
    {
        public const float Rad2Deg = 57.29578f;
        public static float Repeat(float t, float length)
        {
            return t - (float)Math.Floor(t / length) * length;
        }
    }

    public static class Random
    {
        static System.Random random = new System.Random();
        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }
    }

    public static class Time
    {
        public static float time, deltaTime, timeScale = 1;
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public static class Input
    {
        internal static KeyCode key;
        internal static float mouseX;
        internal static GameObject dragged;

        public static bool GetKeyDown(KeyCode k) => k == key;
        /// <summary>
        /// For "Mouse X" this gives the host's number as it is, and 0 for any other axis. Unity
        /// gives the mouse movement times the axis sensitivity and reads other named axes too.
        /// </summary>
        public static float GetAxis(string axisName) => axisName == "Mouse X" ? mouseX : 0;
    }

    public static class Application
    {
        internal static bool quit;

        public static void Quit()
        {
            // Unity writes PlayerPrefs when the player quits.
            PlayerPrefs.Save();
            quit = true;
        }
        public static void OpenURL(string url)
        {
            Console.WriteLine("open url: \"" + url + "\"");
        }
    }

    // The keys live in the file that PLAYERPREFS names, else playerprefs.txt: read at launch, written by Save.
    public static class PlayerPrefs
    {
        static Dictionary<string, string> keys = new Dictionary<string, string>();
        static string path => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        internal static void Load()
        {
            keys = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t', 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
        }
        public static void Save()
        {
            File.WriteAllLines(path, keys.Select(k => k.Key + "\t" + k.Value));
        }
        public static bool HasKey(string key) => keys.ContainsKey(key);
        public static string GetString(string key) => HasKey(key) ? keys[key] : "";
        public static int GetInt(string key) => HasKey(key) ? int.Parse(keys[key]) : 0;
        public static void SetString(string key, string value)
        {
            keys[key] = value;
        }
        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }
    }

    /// <summary>
    /// The engine's frame loop, for the host: Awake, Start, triggers, drags, Update, coroutines, then
    /// the destroys that are due and the end of the frame.
    /// </summary>
    public static class Engine
    {
        internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();
        static List<(IEnumerator routine, float at, bool end, int frame)> routines = new List<(IEnumerator, float, bool, int)>();
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        static int frame;

        public static void Reset()
        {
            GameObject.all.Clear();
            doomed.Clear();
            routines.Clear();
            touching.Clear();
            frame = 0;
            Time.time = 0;
            Time.timeScale = 1;
            Application.quit = false;
            PlayerPrefs.Load();
        }

        public static void Frame(float step)
        {
            frame++;
            Time.deltaTime = step * Time.timeScale;
            Time.time += Time.deltaTime;
            // Wake goes down through the children itself.
            foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToList())
            {
                Wake(go);
            }
            List<MonoBehaviour> live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                b.started = true;
                Call(b, "Start");
            }
            Triggers();
            if (Input.dragged)
            {
                Send(Input.dragged, "OnMouseDrag");
            }
            foreach (MonoBehaviour b in live.Where(b => b.gameObject.activeInHierarchy))
            {
                Call(b, "Update");
            }
            Resume(false);
            foreach ((Object obj, float at) in doomed.Where(d => d.at <= Time.time).ToList())
            {
                Kill(obj);
            }
            doomed.RemoveAll(d => d.at <= Time.time);
            Resume(true);
            Input.key = KeyCode.None;
            Input.mouseX = 0;
            Input.dragged = null;
        }

        internal static void Wake(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().Where(b => !b.awoken).ToList())
            {
                b.awoken = true;
                Call(b, "Awake");
            }
            foreach (Transform child in go.transform)
            {
                Wake(child.gameObject);
            }
        }

        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject go = new GameObject(original.name, parent) { tag = original.tag };
            go.SetActive(original.activeSelf);
            go.transform.localPosition = parent == null ? original.transform.position : original.transform.localPosition;
            go.transform.eulerAngles = original.transform.eulerAngles;
            foreach (Component c in original.components.Skip(1))
            {
                Component copy = c.Copy();
                copy.gameObject = go;
                go.components.Add(copy);
            }
            foreach (Transform child in original.transform)
            {
                Copy(child.gameObject, go.transform);
            }
            return go;
        }

        static void Kill(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                c.destroyed = true;
                return;
            }
            GameObject go = (GameObject)obj;
            go.transform.parent?.children.Remove(go.transform);
            Mark(go);
        }

        static void Mark(GameObject go)
        {
            go.destroyed = true;
            GameObject.all.Remove(go);
            go.components.ForEach(c => c.destroyed = true);
            foreach (Transform child in go.transform)
            {
                Mark(child.gameObject);
            }
        }

        // OnTriggerEnter goes to both objects once, when a trigger starts to overlap another collider.
        static void Triggers()
        {
            List<Collider> live = GameObject.all.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Collider>()).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // A pair needs no Rigidbody here, and a pair where neither is a trigger gets
                    // nothing. In Unity, trigger messages need a Rigidbody on one of the two, and
                    // solid pairs collide instead.
                    if ((a.isTrigger || b.isTrigger) && Overlap(a.bounds, b.bounds) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Send(a.gameObject, "OnTriggerEnter", b);
                        Send(b.gameObject, "OnTriggerEnter", a);
                    }
                }
            }
            touching = now;
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 d = a.center - b.center, s = a.size + b.size;
            return Math.Abs(d.x) * 2 < s.x && Math.Abs(d.y) * 2 < s.y && Math.Abs(d.z) * 2 < s.z;
        }

        static void Send(GameObject go, string method, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (go.activeInHierarchy)
                {
                    Call(b, method, args);
                }
            }
        }

        internal static void Call(object target, string method, params object[] args)
        {
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
        }

        // Runs a coroutine to its next yield and files it under what it waits for.
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                float wait = (routine.Current as WaitForSeconds)?.seconds ?? 0;
                routines.Add((routine, Time.time + wait, routine.Current is WaitForEndOfFrame, frame));
            }
        }

        static void Resume(bool endOfFrame)
        {
            foreach (var r in routines.ToList())
            {
                if (r.end == endOfFrame && (endOfFrame || r.frame < frame && r.at <= Time.time))
                {
                    routines.Remove(r);
                    Step(r.routine);
                }
            }
        }
    }
}
