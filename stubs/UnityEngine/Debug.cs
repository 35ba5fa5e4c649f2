// Stand-in for the Unity engine: Debug logging, to standard error.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static bool Quiet;

		public static void Log(object message) => Write("Log", message, LogType.Log);
		public static void LogError(object message) => Write("Error", message, LogType.Error);

		static void Write(string label, object message, LogType type)
		{
			string text = message?.ToString() ?? "Null";
			// Quiet, which Unity lacks, mutes only standard error; listeners still hear.
			if (!Quiet) Console.Error.WriteLine("[" + label + "] " + text);
			Application.RaiseLog(text, type);
		}
	}
}
