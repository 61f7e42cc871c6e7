// Stand-in for UnityEngine.Debug, LogType and the logger: writes to the console and raises Application's log events.
using System;

namespace UnityEngine
{
    public enum LogType
    {
        Error = 0,
        Assert = 1,
        Warning = 2,
        Log = 3,
        Exception = 4,
    }

    public interface ILogger
    {
        LogType filterLogType { get; set; }
    }

    public partial class Logger : ILogger
    {
        public LogType filterLogType { get; set; } = LogType.Log;

        internal bool IsLogTypeAllowed(LogType type)
        {
            return type == LogType.Exception || filterLogType == LogType.Exception || type <= filterLogType;
        }
    }

    public static partial class Debug
    {
        private static readonly Logger s_logger = new Logger();

        public static ILogger logger
        {
            get { return s_logger; }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Write(LogType.Log, string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message);
        }

        public static void LogWarningFormat(string format, params object[] args)
        {
            Write(LogType.Warning, string.Format(format, args));
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message);
        }

        public static void LogErrorFormat(string format, params object[] args)
        {
            Write(LogType.Error, string.Format(format, args));
        }

        public static void LogException(Exception exception)
        {
            if (!s_logger.IsLogTypeAllowed(LogType.Exception))
                return;
            var message = exception.GetType().Name + ": " + exception.Message;
            Console.Error.WriteLine("[Exception] " + exception);
            Application.RaiseLog(message, exception.StackTrace ?? "", LogType.Exception);
        }

        private static void Write(LogType type, object message)
        {
            if (!s_logger.IsLogTypeAllowed(type))
                return;
            var text = message == null ? "Null" : message.ToString();
            if (type == LogType.Log)
                Console.Out.WriteLine(text);
            else
                Console.Error.WriteLine("[" + type + "] " + text);
            Application.RaiseLog(text, Application.HasLogListeners ? new System.Diagnostics.StackTrace(2, false).ToString() : "", type);
        }
    }
}
