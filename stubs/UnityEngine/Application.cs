// Stand-in for UnityEngine.Application, Time, QualitySettings, Debug and the script attributes.
// LoadLevel is carried out at the end of the current frame (at once when called between frames);
// Quit sends OnApplicationQuit, saves PlayerPrefs and tells the host to stop; ExternalEval prints
// the page script. Time is advanced by EngineHost.Frame; Debug writes to standard output.
using System;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public static class Application
    {
        public static int loadedLevel { get; internal set; } = -1;
        public static string loadedLevelName { get; internal set; } = "";
        public static int targetFrameRate { get; set; } = -1;
        public static void LoadLevel(int index) { EngineHost.RequestLoad(index, null); }
        public static void LoadLevel(string name) { EngineHost.RequestLoad(-1, name); }
        public static void Quit() { EngineHost.Quit(); }
        public static void ExternalEval(string script) { Console.WriteLine("ExternalEval: " + script); }
    }

    public static class Time
    {
        internal static double now, levelStart;
        internal static bool inFixed;
        static float frameDelta;

        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float maximumDeltaTime { get; set; } = 1f / 3f;
        public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
        public static int frameCount { get; private set; }

        internal static void Advance(float realSeconds)
        {
            unscaledDeltaTime = realSeconds;
            frameDelta = Math.Min(realSeconds, maximumDeltaTime) * timeScale;
            now += frameDelta;
            frameCount++;
        }
    }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
    }

    public static class Debug
    {
        public static void Log(object message, Object context = null) { Console.WriteLine(message ?? "Null"); }
        public static void LogWarning(object message, Object context = null) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message, Object context = null) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e, Object context = null)
        {
            string trace = e.StackTrace ?? "";
            int cut = trace.IndexOf("   at InvokeStub_", StringComparison.Ordinal);
            if (cut < 0) cut = trace.IndexOf("   at System.Reflection.", StringComparison.Ordinal);
            Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + (cut >= 0 ? trace.Substring(0, cut) : trace + "\n").TrimEnd());
        }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class RangeAttribute : Attribute
    {
        /// <summary>
        /// This stub discards the bounds, while Unity keeps them in the attribute's min and max
        /// fields. Nothing here clamps a marked field.
        /// </summary>
        public RangeAttribute(float min, float max) { }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class ExecuteInEditMode : Attribute { }
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
