// Stand-in for UnityEngine.Debug: every log line goes to stderr, so stdout stays the host's screen.
namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Unity also records a stack trace; here each call writes only one prefixed line.
        /// </summary>
        static void Write(string kind, object message) => System.Console.Error.WriteLine(kind + (message ?? "Null"));

        public static void Log(object message) => Write("", message);
        public static void LogWarning(object message) => Write("Warning: ", message);
        public static void LogError(object message) => Write("Error: ", message);
        public static void LogFormat(string format, params object[] args) => Write("", string.Format(format, args));
        public static void LogWarningFormat(string format, params object[] args) => Write("Warning: ", string.Format(format, args));
        public static void LogErrorFormat(string format, params object[] args) => Write("Error: ", string.Format(format, args));
    }
}
