// Stand-in for the Unity engine: Application (scene loading, quit, URLs, paths, platform, log event).
using System;
using System.IO;

namespace UnityEngine
{
	public enum LogType { Error, Assert, Warning, Log, Exception }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static event LogCallback logMessageReceived;

		public static RuntimePlatform platform => RuntimePlatform.LinuxEditor;
		public static bool isEditor => true;
		public static string identifier { get; set; } = "";
		public static int targetFrameRate { get; set; } = -1;

		public static NetworkReachability internetReachability =>
			Environment.GetEnvironmentVariable("STUB_OFFLINE") == "1" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("STUB_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Directory.GetCurrentDirectory(), "userdata");
				Directory.CreateDirectory(path);
				return path;
			}
		}

		// Deferred to the end of the frame when called from a script during a frame.
		public static void LoadLevel(string name) => EngineRuntime.LoadLevel(name);

		public static void Quit()
		{
			EngineRuntime.QuitRequested = true;
			Debug.Log("Application.Quit");
		}

		public static void OpenURL(string url) => EngineRuntime.OpenedUrls.Add(url);

		internal static void RaiseLog(string message, LogType type) => logMessageReceived?.Invoke(message, "", type);
	}
}
