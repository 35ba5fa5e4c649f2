// Stand-in for the Unity engine: Camera (orthographic size and the screen's pixel size).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

		// The first camera tagged "MainCamera", else the first camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (GameObject go in EngineRuntime.objects)
				{
					Camera c = go.GetComponent<Camera>();
					if (c != null && go.CompareTag("MainCamera")) return c;
					first ??= c;
				}
				return first;
			}
		}
	}
}
