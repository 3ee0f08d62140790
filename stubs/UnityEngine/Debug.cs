// Stand-in for the Unity engine (UnityEngine): Debug – the log. Each message is printed to the
// console with its level and kept in Debug.logs (cleared by EngineHost.Reset) for the tests.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum LogType { Error = 0, Warning = 2, Log = 3, Exception = 4 }

	public static class Debug
	{
		public struct LogEntry
		{
			public LogType type;
			public string message;
			public override string ToString() { return "[" + type + "] " + message; }
		}

		/// <summary>Host helper: every message logged since the last EngineHost.Reset (lock it to read
		/// while other threads may log).</summary>
		public static readonly List<LogEntry> logs = new List<LogEntry>();

		static void Write(LogType type, object message)
		{
			string text = message == null ? "Null" : message.ToString();
			lock (logs) logs.Add(new LogEntry { type = type, message = text });   // Debug.Log may be called from any thread
			if (type == LogType.Log) Console.WriteLine("[Log] " + text);
			else Console.Error.WriteLine("[" + type + "] " + text);
		}

		public static void Log(object message) { Write(LogType.Log, message); }
		public static void LogWarning(object message) { Write(LogType.Warning, message); }
		public static void LogError(object message) { Write(LogType.Error, message); }
		public static void LogException(Exception exception) { Write(LogType.Exception, exception); }
	}
}
