// Stand-in for the engine's services and small types the scripts call: Time, Input,
// Application, Screen, Handheld, SystemInfo, Debug, Gizmos (draws nothing: there is no
// renderer), the attributes, WaitForSeconds/Coroutine and the enums.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double s_Time;
        public static float deltaTime;
        public static int frameCount;
        public static float time { get { return (float)s_Time; } }
    }

    public static class Input
    {
        internal static Vector3 s_MousePosition, s_Acceleration;
        internal static bool s_Mouse;
        public static bool multiTouchEnabled;
        public static Vector3 mousePosition { get { return s_MousePosition; } }
        public static Vector3 acceleration { get { return s_Acceleration; } }
        /// <summary>A press of the host's pointer is a touch.</summary>
        public static int touchCount { get { return s_Mouse ? 1 : 0; } }
        public static bool GetMouseButton(int button) { return button == 0 && s_Mouse; }
    }

    public static class Application
    {
        public static int targetFrameRate;
        public static bool runInBackground;
        public static SystemLanguage systemLanguage { get { return SystemLanguage.English; } }
    }

    public static class Screen
    {
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum FullScreenMovieControlMode { Full, Minimal, CancelOnInput, Hidden }
    public enum FullScreenMovieScalingMode { None, AspectFit, AspectFill, Fill }

    public static class Handheld
    {
        /// <summary>There is no video player here: the movie's name is logged.</summary>
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
        {
            Debug.Log("Movie: " + path);
            return true;
        }
    }

    public static class SystemInfo
    {
        /// <summary>The host feeds tilt, so an accelerometer is reported.</summary>
        public static bool supportsAccelerometer { get { return true; } }
    }

    public static class Debug
    {
        public static void Log(object message) { Write("", message); }
        public static void LogWarning(object message) { Write("Warning: ", message); }
        public static void LogError(object message)
        {
            EngineLoop.Errors.Add(message + "");
            Write("Error: ", message);
        }
        public static void LogException(Exception exception) { LogError(exception); }
        static void Write(string kind, object message)
        {
            if (EngineLoop.LogWriter != null) EngineLoop.LogWriter.WriteLine(kind + message);
        }
    }

    public static class Gizmos
    {
        public static Color color;
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.All)]
    public sealed class ExecuteInEditMode : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        public AddComponentMenu(string menuName) { }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class WaitForSeconds
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public sealed class Coroutine { }

    /// <summary>In the numeric order of Locale.ShortSystemLanguage, which casts one to the other.</summary>
    public enum SystemLanguage
    {
        Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch,
        English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Hugarian = Hungarian,
        Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese,
        Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian,
        Vietnamese, Unknown
    }
}
