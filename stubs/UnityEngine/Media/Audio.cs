// Stand-in for Unity's AudioSource and AudioClip: they keep state only and play nothing.
namespace UnityEngine
{
	public sealed class AudioClip : Object
	{
		// Seconds; set by the host (0 = an empty clip).
		public float length;
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1;
		public bool loop, mute;
		bool playing;
		float end;

		// A non-looping clip plays for its length in real time (audio ignores timeScale).
		public bool isPlaying
		{
			get { return playing && clip != null && (loop || Time.realtimeSinceStartup < end); }
		}

		public void Play()
		{
			playing = true;
			end = Time.realtimeSinceStartup + (clip == null ? 0 : clip.length);
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
