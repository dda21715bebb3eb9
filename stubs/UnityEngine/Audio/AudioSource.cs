// Stand-in for UnityEngine.AudioSource (Unity engine): keeps its clip, loop flag and play/pause state; no sound.
// A started source plays until stopped or paused; a one-shot of a placeholder clip (0 s) ends at once.
namespace UnityEngine
{
	public partial class AudioSource : Behaviour
	{
		private bool _paused;

		public AudioClip clip { get; set; }

		public bool loop { get; set; }

		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = clip != null;
			_paused = false;
		}

		public void Stop()
		{
			isPlaying = false;
			_paused = false;
		}

		public void Pause()
		{
			_paused = isPlaying;
			isPlaying = false;
		}

		public void UnPause()
		{
			isPlaying = isPlaying || _paused;
			_paused = false;
		}

		public void PlayOneShot(AudioClip clip)
		{
			if (clip == null)
			{
				Debug.LogError("PlayOneShot was called with a null AudioClip.");
			}
		}
	}
}
