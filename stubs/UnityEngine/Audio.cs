// Stand-in for Unity's AudioClip and AudioSource: nothing sounds; a source's playing time runs with
// Time.time, and a clip that does not loop stops at its end.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }

		// A silent clip of lengthSamples samples at frequency Hz.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float startTime;

		float elapsed { get { return Time.time - startTime; } }

		public bool isPlaying
		{
			get { return playing && clip != null && (loop || elapsed < clip.length); }
		}

		// Seconds into the clip; 0 when not playing.
		public float time
		{
			get
			{
				if (!isPlaying)
					return 0;
				return loop && clip.length > 0 ? elapsed % clip.length : elapsed;
			}
		}

		public void Play()
		{
			playing = true;
			startTime = Time.time;
		}

		public void Stop()
		{
			playing = false;
		}
	}
}
