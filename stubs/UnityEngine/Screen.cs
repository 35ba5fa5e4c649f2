// Stand-in for the Unity engine: Screen (a fixed 1920x1080 screen) and SleepTimeout.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
