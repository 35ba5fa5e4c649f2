// Stand-in for the Unity engine: Input (touches and keys queued by the host, seen for one frame).
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TouchPhase { Began }

	public enum KeyCode { Escape = 27 }

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> queuedTouches = new List<Touch>(), frameTouches = new List<Touch>();
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), frameKeys = new List<KeyCode>();

		/// <summary>
		/// Each touch lasts one frame, always in phase Began; Unity follows a touch through later
		/// phases until it ends.
		/// </summary>
		public static Touch[] touches => frameTouches.ToArray();
		public static bool GetKeyUp(KeyCode key) => frameKeys.Contains(key);

		internal static void QueueTouch(Vector2 pos) =>
			queuedTouches.Add(new Touch { position = pos, phase = TouchPhase.Began });
		internal static void QueueKey(KeyCode key) => queuedKeys.Add(key);

		internal static void BeginFrame()
		{
			frameTouches.AddRange(queuedTouches);
			frameKeys.AddRange(queuedKeys);
			queuedTouches.Clear();
			queuedKeys.Clear();
		}

		internal static void EndFrame()
		{
			frameTouches.Clear();
			frameKeys.Clear();
		}

		internal static void Clear()
		{
			EndFrame();
			queuedTouches.Clear();
			queuedKeys.Clear();
		}
	}
}
