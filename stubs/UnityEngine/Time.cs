// Stand-in for the Unity engine: Time, simulated (one frame = 1/60 s).
namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; } = 1f / 60f;
		public static float smoothDeltaTime => deltaTime;
		public static float fixedDeltaTime { get; set; } = 0.02f;
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; internal set; }
	}
}
