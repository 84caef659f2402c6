// Stand-in for the Unity engine: only the members that the game's scripts and the example host use.
// It runs frames, Start and Update, coroutines, taps, point hit tests, saved prefs and scene loads; it renders nothing.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
        public static implicit operator Vector2(Vector3 v) => new Vector2(v.x, v.y);
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
    }

    public struct Color
    {
        public float r, g, b;

        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; }

        public static Color white => new Color(1, 1, 1);
        public static Color black => new Color(0, 0, 0);
    }

    public struct Bounds
    {
        public Vector3 size;
    }

    public class GameObject
    {
        public string name;
        public readonly List<Component> components = new List<Component>();

        // A template (as a prefab asset is) stays out of the running scene
        public GameObject(string name, bool inScene = true)
        {
            this.name = name;
            AddComponent<Transform>();
            if (inScene) Engine.objects.Add(this);
        }

        public Transform transform => GetComponent<Transform>();

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name);
    }

    public class Component
    {
        public GameObject gameObject;

        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        // Clones each component; fields that pointed at the original's components point at the clone's own
        public static GameObject Instantiate(GameObject original)
        {
            var copy = new GameObject(original.name + "(Clone)");
            copy.components.Clear();
            foreach (var component in original.components)
            {
                var clone = (Component)component.MemberwiseClone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (var clone in copy.components)
            {
                foreach (var field in clone.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (field.GetValue(clone) is Component target && target.gameObject == original)
                    {
                        field.SetValue(clone, copy.components[original.components.IndexOf(target)]);
                    }
                }
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        /// <summary>
        /// Setting parent has no effect in this stub, unlike Unity, where it places the transform
        /// in the parent's hierarchy.
        /// </summary>
        public Transform parent;
    }

    public class MonoBehaviour : Component
    {
        internal bool started;

        public void StartCoroutine(IEnumerator routine) => Engine.Resume(routine);

        // Calls the script's own Start or Update, found by name as Unity does
        internal void Call(string method) =>
            GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, null);
    }

    public class SpriteRenderer : Component
    {
        public Vector2 size;
        public Color color = Color.white;
        public bool enabled = true;

        public Bounds bounds => new Bounds { size = size };
    }

    public class Collider2D : Component
    {
    }

    public class Rigidbody2D : Component
    {
    }

    public static class Physics2D
    {
        // The colliders whose object's sprite bounds hold the point
        public static Collider2D[] OverlapPointAll(Vector2 point) =>
            Engine.objects.Select(o => o.GetComponent<Collider2D>()).Where(c => c != null && Holds(c.GetComponent<SpriteRenderer>(), point)).ToArray();

        static bool Holds(SpriteRenderer sprite, Vector2 point)
        {
            var centre = sprite.transform.position;
            return Math.Abs(point.x - centre.x) <= sprite.size.x / 2 && Math.Abs(point.y - centre.y) <= sprite.size.y / 2;
        }
    }

    public class Camera : Component
    {
        public Color backgroundColor;

        /// <summary>
        /// This gives the first camera of the scene whatever its tag, unlike Unity, which gives the
        /// first enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.objects.Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        // One world unit per screen pixel, the screen's centre at world (0, 0)
        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            new Vector3(position.x - Screen.width / 2f, position.y - Screen.height / 2f, position.z);
    }

    public static class Screen
    {
        public static int width, height;
    }

    public enum TouchPhase { Began }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    // A tap is seen for one frame both as a touch that began and as mouse button 0 going down
    public static class Input
    {
        internal static bool tapped;
        internal static Vector2 point;

        public static Vector3 mousePosition => point;
        public static int touchCount => tapped ? 1 : 0;
        public static Touch[] touches => tapped ? new[] { new Touch { position = point, phase = TouchPhase.Began } } : new Touch[0];

        public static bool GetMouseButtonDown(int button) => tapped && button == 0;
    }

    public static class Time
    {
        public static float time;
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        public static int Range(int min, int max) => random.Next(min, max);
    }

    public class WaitForSeconds
    {
        public readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class PlayerPrefs
    {
        static string file;
        static Dictionary<string, int> values;

        // The host may point the prefs at another file; by default they live under the user's config folder
        public static void UseFile(string path)
        {
            file = path;
            values = null;
        }

        static Dictionary<string, int> Values()
        {
            if (file == null)
            {
                var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "Program");
                Directory.CreateDirectory(folder);
                file = Path.Combine(folder, "prefs.txt");
            }
            return values ??= File.Exists(file)
                ? File.ReadAllLines(file).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                : new Dictionary<string, int>();
        }

        public static int GetInt(string key) => Values().TryGetValue(key, out int value) ? value : 0;

        public static void SetInt(string key, int value) => Values()[key] = value;

        public static void Save()
        {
            var saved = Values().Select(p => p.Key + "=" + p.Value).ToArray();
            File.WriteAllLines(file, saved);
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    // The engine's frame loop, driven by the host
    public static class Engine
    {
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static string scene;
        internal static string pending;
        static readonly List<(IEnumerator routine, float at)> routines = new List<(IEnumerator, float)>();

        // Runs a coroutine up to its next yield; a WaitForSeconds resumes it that much game time later
        internal static void Resume(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                routines.Add((routine, Time.time + ((routine.Current as WaitForSeconds)?.seconds ?? 0)));
            }
        }

        // One frame, with a tap at a screen point or none. A scene loaded in the last frame replaces the running one first.
        public static void Frame(Vector2? tap = null)
        {
            if (pending != null)
            {
                objects.Clear();
                routines.Clear();
                scene = pending;
                pending = null;
                SceneManagement.SceneManager.scenes[scene]();
            }
            Input.tapped = tap != null;
            Input.point = tap ?? Input.point;

            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0)
            {
                foreach (var behaviour in fresh)
                {
                    behaviour.started = true;
                    behaviour.Call("Start");
                }
            }
            foreach (var behaviour in Behaviours())
            {
                behaviour.Call("Update");
            }
            foreach (var waiting in routines.Where(r => Time.time >= r.at).ToList())
            {
                routines.Remove(waiting);
                Resume(waiting.routine);
            }
            Time.time += 1 / 60f;
        }

        static List<MonoBehaviour> Behaviours() => objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).ToList();
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The host registers each scene as a method that creates its objects
        public static void Register(string name, Action build) => scenes[name] = build;

        public static void LoadScene(string name) => Engine.pending = name;
    }
}

namespace UnityEngine.UI
{
}

namespace TMPro
{
    public class TextMeshPro : UnityEngine.Component
    {
        public string text = "";
        public UnityEngine.Color color;
    }
}
