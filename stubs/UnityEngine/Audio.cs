// Stand-in for the Unity engine: AudioSource (no sound; keeps the playing state and counts plays).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		public bool isPlaying { get; private set; }
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public int playCount;

		public void Play() { isPlaying = true; playCount++; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
	}
}
