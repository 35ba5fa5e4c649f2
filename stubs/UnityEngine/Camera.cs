// Stand-in for the Unity engine: Camera (orthographic size and the screen's pixel size).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;
	}
}
