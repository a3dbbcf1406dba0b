// Stand-in for the Unity engine, which can't be had here: only the members that src/ calls, plus
// Engine.Frames, SceneManager.builders and PlayerPrefs.DeleteAll for the host (example/, tests/).
// It runs Start, Update, coroutines and SendMessage; contacts are not detected and nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

    /// <summary>
    /// The host's clock: each frame of 1/60 s starts new behaviours, moves the bodies, updates the
    /// behaviours and resumes the coroutines that are due.
    /// </summary>
    public static class Engine
    {
        static int frame;
        static double time => frame / 60.0;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(IEnumerator routine, double due)> routines = new List<(IEnumerator, double)>();

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                frame++;
                var etkin = objects.Where(o => o.activeInHierarchy).ToList();
                var behaviours = etkin.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
                // Only Start and Update are ever called. Unity would also call Awake and OnEnable,
                // and FixedUpdate on its fixed step.
                foreach (var b in behaviours.Where(b => !b.started))
                {
                    b.started = true;
                    b.Call("Start");
                }
                foreach (var rb in etkin.Select(o => o.GetComponent<Rigidbody2D>()).Where(r => r != null))
                {
                    rb.velocity += new Vector2(0, -9.81f * rb.gravityScale / 60);
                    rb.transform.position += new Vector3(rb.velocity.x / 60, rb.velocity.y / 60, 0);
                    rb.transform.Rotate(new Vector3(0, 0, rb.angularVelocity / 60));
                }
                foreach (var b in behaviours)
                    b.Call("Update");
                foreach (var r in routines.Where(r => r.due <= time + 1e-5).ToList())
                {
                    routines.Remove(r);
                    Run(r.routine);
                }
            }
        }

        internal static void Run(IEnumerator routine)
        {
            if (routine.MoveNext())
                routines.Add((routine, time + ((routine.Current as WaitForSecondsRealtime)?.seconds ?? 0)));
        }
    }

    public class WaitForSecondsRealtime
    {
        public float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public class GameObject
    {
        public string name, tag = "Untagged";
        public bool activeSelf = true;
        public Transform transform;
        internal List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value) => activeSelf = value;
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public T AddComponent<T>() where T : Component, new()
        {
            // RequireComponent is not enforced here. Unity's AddComponent would add the required
            // components as well.
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// This searches inactive children, and this object even when it is inactive. Unity's
        /// GetComponentInChildren skips inactive objects by default.
        /// </summary>
        public T GetComponentInChildren<T>() => Engine.objects.Where(o => o.transform.parent == transform)
            .Select(o => o.GetComponentInChildren<T>()).Prepend(GetComponent<T>()).FirstOrDefault(c => c != null);

        /// <summary>Calls the method, private ones included, on each behaviour of the object.</summary>
        public void SendMessage(string methodName, object value)
        {
            foreach (var b in components.OfType<MonoBehaviour>().ToList())
                b.Call(methodName, value);
        }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string name => gameObject.name;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) => Engine.Run(routine);

        internal void Call(string method, params object[] args) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);
    }

    public class Transform : Component
    {
        public Vector3 position, localScale = new Vector3(1, 1, 1), eulerAngles;
        public Transform parent;
        /// <summary>
        /// Angles are added without wrapping, so a tilt of -15 reads -15. Unity's eulerAngles would
        /// report 345.
        /// </summary>
        public void Rotate(Vector3 angles) => eulerAngles += angles;
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity, gravityScale = 1;
        public Vector2 position => transform.position;
    }

    public class Collider2D : Component { }
    public class BoxCollider2D : Collider2D { }
    public class Collision2D { public GameObject gameObject; }
    public class Camera : Component { }
    public class Sprite { }
    public class SpriteRenderer : Component { public Sprite sprite; }

    public class ParticleSystem : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class AudioSource : Component
    {
        public bool isPlaying;
        public void Play() => isPlaying = true;
    }

    public class Animator : Component
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.GetValueOrDefault(name);
    }

    /// <summary>Kept in memory for the whole launch, across scene loads.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values = new Dictionary<string, int>();
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static int GetInt(string key) => values.GetValueOrDefault(key);
        public static void SetInt(string key, int value) => values[key] = value;
        public static void DeleteAll() => values.Clear();
    }

    public enum TouchPhase { Began, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    /// <summary>The host sets the touches of each frame.</summary>
    public static class Input
    {
        public static Touch[] touches = new Touch[0];
        public static int touchCount => touches.Length;
        public static Touch GetTouch(int index) => touches[index];
    }

    public static class Screen { public static int height = 1920; }

    public static class Random
    {
        static System.Random r = new System.Random();
        public static int Range(int min, int max) => r.Next(min, max);
        public static float Range(float min, float max) => min + (float)r.NextDouble() * (max - min);
    }
}

namespace UnityEngine.UI
{
    public class Text : Component { public string text; }
    public class Image : Component { public float fillAmount = 1; }

    public class Button : Component
    {
        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        public class ButtonClickedEvent
        {
            Action listeners;
            public void AddListener(Action call) => listeners += call;
            public void Invoke() => listeners?.Invoke();
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>What the host registers for each scene, in place of the scene files.</summary>
        public static Dictionary<string, Action> builders = new Dictionary<string, Action>();

        public static void LoadScene(string sceneName)
        {
            Engine.objects.Clear();
            Engine.routines.Clear();
            // The scene is replaced at once, within this call. Unity completes LoadScene on the
            // next frame.
            builders[sceneName]();
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    /// <summary>Records the last progress reported for each achievement; the report always succeeds.</summary>
    public static class Social
    {
        public static Dictionary<string, double> reported = new Dictionary<string, double>();

        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            reported[achievementID] = progress;
            callback(true);
        }
    }
}
