// Stand-in for the Unity engine (UnityEngine): Debug – the log. Each message is printed to the
// console with its level and kept in Debug.logs (cleared by EngineHost.Reset) for the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public struct LogEntry
		{
			public LogType type;
			public string message;
			public LogEntry(LogType type, string message) { this.type = type; this.message = message; }
			public override string ToString() { return "[" + type + "] " + message; }
		}

		/// <summary>Host helper: every message logged since the last EngineHost.Reset (lock it to read
		/// while other threads may log).</summary>
		public static readonly List<LogEntry> logs = new List<LogEntry>();
		/// <summary>Host helper: print messages to the console (default true).</summary>
		public static bool printToConsole = true;
		public static bool isDebugBuild { get { return true; } }

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (logs) logs.Add(new LogEntry(type, text));   // Debug.Log may be called from any thread
			if (!printToConsole) return;
			if (type == LogType.Log) Console.WriteLine("[Log] " + text);
			else Console.Error.WriteLine("[" + type + "] " + text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void Log(object message, Object context) { Write(LogType.Log, message); }
		public static void LogFormat(string format, params object[] args) { Write(LogType.Log, string.Format(format, args)); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogWarning(object message, Object context) { Write(LogType.Warning, message); }
		public static void LogWarningFormat(string format, params object[] args) { Write(LogType.Warning, string.Format(format, args)); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogError(object message, Object context) { Write(LogType.Error, message); }
		public static void LogErrorFormat(string format, params object[] args) { Write(LogType.Error, string.Format(format, args)); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
		public static void LogException(Exception exception, Object context) { Write(LogType.Exception, exception); }
		public static void Assert(bool condition) { if (!condition) Write(LogType.Assert, "Assertion failed"); }
		public static void Assert(bool condition, object message) { if (!condition) Write(LogType.Assert, message); }
		public static void Break() { Write(LogType.Log, "Debug.Break"); }
	}
}
