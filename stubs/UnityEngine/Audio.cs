// Stand-in for the Unity engine: AudioSource (no sound; keeps the playing state and counts plays).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		// Without clips every sound is a blank one of this length; a looping source plays until stopped.
		const float ClipLength = 0.5f;
		bool playing;
		float endTime;

		public bool isPlaying => playing && (loop || Time.time < endTime);
		public float volume { get; set; } = 1f;
		public bool loop { get; set; }
		public int playCount;

		public void Play() { playing = true; endTime = Time.time + ClipLength; playCount++; }
		public void Stop() { playing = false; }
	}
}
