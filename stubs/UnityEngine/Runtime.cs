// Plain stand-in for the Unity engine (not Unity's code): time, input, screen, application, device,
// logging, the inspector attributes and GUI labels. Values the host sets come from UnityPlayer.
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float time => UnityPlayer.time;
        public static float deltaTime => UnityPlayer.FrameTime;
        public static float unscaledDeltaTime => UnityPlayer.FrameTime;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public static class Input
    {
        static bool held, pressedThisFrame;
        public static Vector3 mousePosition { get; private set; }
        public static Vector3 acceleration { get; private set; } = new Vector3(0f, -0.7f, 0f);

        public static bool GetMouseButtonDown(int button) => button == 0 && pressedThisFrame;
        public static bool GetMouseButton(int button) => button == 0 && held;

        /// <summary>The host: a finger held at that screen pixel (from the bottom left), or lifted.</summary>
        public static void SetTouch(float x, float y)
        {
            pressedThisFrame = !held;
            held = true;
            mousePosition = new Vector3(x, y, 0f);
        }
        public static void ReleaseTouch() { held = false; pressedThisFrame = false; }
        /// <summary>The host: the phone's tilt.</summary>
        public static void SetAcceleration(float x, float y) => acceleration = new Vector3(x, y, 0f);
        internal static void EndFrame() => pressedThisFrame = false;
    }

    public static class Screen
    {
        public static int width { get; private set; } = 1080;
        public static int height { get; private set; } = 1920;
        public static int sleepTimeout { set { Debug.Log("[phone] screen sleep timeout " + value); } }
        /// <summary>The host: the phone's screen size in pixels.</summary>
        public static void SetResolution(int w, int h) { width = w; height = h; }
    }

    public static class Application
    {
        /// <summary>The host's output folder, where src/assets/ is copied.</summary>
        public static string dataPath => AppContext.BaseDirectory.TrimEnd('/');
        public static string persistentDataPath => Path.Combine(Path.GetTempPath(), "game-persistent");
        public static void Quit()
        {
            Debug.Log("[player] Application.Quit");
            UnityPlayer.quitRequested = true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>Stable on a machine; the host's --device sets it.</summary>
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
    }

    public static class PlayerPrefs
    {
        public static void SetString(string key, string value) => Debug.Log("[player] PlayerPrefs " + key + " = " + value);
    }

    public static class Handheld
    {
        public static void Vibrate() => Debug.Log("[phone] vibrate");
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Texture2D background;
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        /// <summary>Nothing is drawn: the label's text is kept for the host's show.</summary>
        public static void Label(Rect position, string text, GUIStyle style) => UnityPlayer.labels.Add(text);
    }
}
