// Stand-in for Unity's engine (not Unity's code): audio without sound. Clips are blank placeholders with a length;
// playing prints the clip's name; a source plays while its clip's length has not run out, or while it loops.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length;

		public static AudioClip Create (string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			AudioClip clip = new AudioClip ();
			clip.name = name;
			clip.length = (float)lengthSamples / frequency;
			return clip;
		}
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1, pitch = 1;
		bool playing;
		float started;

		public bool isPlaying { get { return playing && clip != null && (loop || Time.time - started < clip.length); } }

		public void Play ()
		{
			playing = true;
			started = Time.time;
			if (clip != null)
				Engine.Log ("audio: " + clip.name);
		}

		public void Stop () { playing = false; }

		public void PlayOneShot (AudioClip oneShot)
		{
			if (oneShot != null)
				Engine.Log ("audio: " + oneShot.name);
		}
	}
}
