// Stand-in for UnityEngine.AudioSource and AudioClip (Unity's engine is not here): playing is a flag; no sound.
namespace UnityEngine
{
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool mute { get; set; }
		public bool loop { get; set; }
		/// <summary>Plays until stopped: the stand-in has no clip lengths.</summary>
		public bool isPlaying { get; private set; }
		/// <summary>The clip the last PlayOneShot played, kept for whoever checks what was heard.</summary>
		public AudioClip LastOneShot { get; private set; }

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip) { LastOneShot = clip; }
	}
}
