// Stand-in for the Unity engine (UnityEngine), not the engine: time, saved preferences, screen,
// application, input, camera, the value types, audio and animation (which report what they were
// asked to play: there is no sound device or renderer), and the bridge to the Android side.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;

        /// <summary>Runs one frame that lasts the given real seconds. Not in Unity: the host calls it.</summary>
        public static void RunFrame(float seconds)
        {
            unscaledDeltaTime = seconds;
            deltaTime = seconds * timeScale;
            unscaledTime += seconds;
            time += deltaTime;
            Engine.Frame();
        }
    }

    /// <summary>Values in memory; Save writes them to the file that Load read.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, string> values = new Dictionary<string, string>();
        static string path;

        /// <summary>Not in Unity, where the player keeps the file: the host names it at start.</summary>
        public static void Load(string file)
        {
            path = file;
            values.Clear();
            if (!File.Exists(file)) return;
            foreach (string line in File.ReadAllLines(file))
            {
                int i = line.IndexOf('=');
                if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return values.TryGetValue(key, out string v) && int.TryParse(v, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n) ? n : defaultValue;
        }

        public static void SetInt(string key, int value) { values[key] = value.ToString(CultureInfo.InvariantCulture); }

        public static string GetString(string key, string defaultValue = "")
        {
            return values.TryGetValue(key, out string v) ? v : defaultValue;
        }

        public static void SetString(string key, string value) { values[key] = value; }

        public static void Save()
        {
            // Without an earlier Load the path is null and nothing reaches disk, unlike Unity,
            // where Save always writes the stored preferences out.
            if (path != null) File.WriteAllLines(path, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public static class Screen
    {
        public static int width { get; private set; }
        public static int height { get; private set; }
        public static int sleepTimeout { get; set; }

        /// <summary>
        /// The fullscreen argument is ignored in this stub, unlike Unity, which also sets the
        /// fullscreen mode from it.
        /// </summary>
        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Application
    {
        public static int targetFrameRate { get; set; }
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        /// <summary>
        /// Only raises quitting and nothing here stops the game, unlike a Unity player build, which
        /// closes the application.
        /// </summary>
        public static void Quit()
        {
            if (quitting != null) quitting();
        }

        internal static void Log(string message, string stackTrace, LogType type)
        {
            if (logMessageReceived != null) logMessageReceived(message, stackTrace, type);
            else Console.WriteLine(message);
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Application.Log(message == null ? "Null" : message.ToString(), "", LogType.Log); }
        public static void LogError(object message) { Application.Log(message.ToString(), "", LogType.Error); }
        public static void LogException(Exception exception) { Application.Log(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception); }
    }

    /// <summary>No touch screen or mouse here: the pointer stays at the origin, unpressed.</summary>
    public static class Input
    {
        public static bool multiTouchEnabled { get; set; }
        public static Vector3 mousePosition { get { return Vector3.zero; } }
        public static bool GetMouseButton(int button) { return false; }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            // Takes the first active, enabled camera whatever its tag, unlike Unity, which returns
            // only a camera tagged MainCamera.
            get { return GameObject.all.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.isActiveAndEnabled); }
        }
    }

    public struct Vector2
    {
        public float x, y;

        public Vector2(float x, float y) { this.x = x; this.y = y; }

        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2})", x, y); }
    }

    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

        public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
        public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
        public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }

        public override string ToString() { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Quaternion
    {
        public static Quaternion identity { get { return new Quaternion(); } }
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }

        public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    }

    public struct Bounds
    {
        public Vector3 center;
        public Vector3 size;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }

        public Vector3 min { get { return center - size * 0.5f; } }
        public Vector3 max { get { return center + size * 0.5f; } }

        public override string ToString() { return "Center: " + center + ", Extents: " + size * 0.5f; }
    }

    public static class Physics2D
    {
        public static Vector2 gravity { get; set; }
    }

    public class PhysicsMaterial2D : Object
    {
        public float bounciness;
    }

    /// <summary>A blank placeholder: there is no art here, only the sprite's name.</summary>
    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            Debug.Log("sound " + clip.name);
        }
    }

    public class Animator : Behaviour
    {
        public void Play(string stateName)
        {
            Play(stateName, -1, 0f);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            Debug.Log("animation " + stateName);
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>An int from min, included, to max, excluded.</summary>
        public static int Range(int min, int max)
        {
            return max <= min ? min : random.Next(min, max);
        }
    }

    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class SpaceAttribute : Attribute
    {
    }

    public sealed class DisallowMultipleComponent : Attribute
    {
    }

    /// <summary>A Java object reached through the bridge: here, a .NET object of the Android-side stand-in.</summary>
    public class AndroidJavaObject
    {
        internal readonly object target;

        internal AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args)
        {
            target.GetType().GetMethod(methodName).Invoke(target, args);
        }
    }

    /// <summary>A Java class by its full name: the class of that name that the Android-side stand-in holds.</summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className)) { }

        static Type FindClass(string className)
        {
            Type type = AssemblyLoadContext.GetLoadContext(typeof(AndroidJavaClass).Assembly).Assemblies
                .Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            if (type == null) throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            return type;
        }

        public T GetStatic<T>(string fieldName)
        {
            object value = ((Type)target).GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> calls = new List<UnityAction>();

        public void AddListener(UnityAction call) { calls.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in calls.ToArray()) call();
        }
    }
}
