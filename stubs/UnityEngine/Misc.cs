// Stand-in for Unity's Time, Debug, Application and inspector attributes (UnityEngine).
using System;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            get { return 0.02f; }
        }

        public static float fixedDeltaTime
        {
            get { return 0.02f; }
        }

        public static float time
        {
            get { return (float)(Host.s_frame * 0.02); }
        }
    }

    public enum LogType
    {
        Error,
        Warning,
        Log
    }

    public delegate void LogCallback(string condition, string stackTrace, LogType type);

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(message, LogType.Log);
        }

        public static void LogWarning(object message)
        {
            Write(message, LogType.Warning);
        }

        public static void LogError(object message)
        {
            Write(message, LogType.Error);
        }

        static void Write(object message, LogType type)
        {
            string text = message == null ? "Null" : message.ToString();
            Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
            Application.Raise(text, type);
        }
    }

    public static class Application
    {
        public static event LogCallback logMessageReceived;

        /// <summary>
        /// A folder of its own under the system's temp folder, outside any repository.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "unity-standin", "persistent");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>
        /// Ends the host's run (Host.Step does nothing more), never the process.
        /// </summary>
        public static void Quit()
        {
            Host.quitRequested = true;
        }

        internal static void Raise(string text, LogType type)
        {
            logMessageReceived?.Invoke(text, "", type);
        }
    }

    // The inspector attributes take their arguments and keep nothing: there is no inspector.
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class HideInInspector : Attribute
    {
    }

    public class SerializeField : Attribute
    {
    }

    // The host adds what a script requires, as a prefab holds it.
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
