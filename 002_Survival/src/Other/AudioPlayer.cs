using UnityEngine;

namespace Other
{
	/// <summary>
	/// One sound channel for the tools: plays a clip and tells which clip it is and whether it is
	/// still sounding.
	/// </summary>
	public class AudioPlayer
	{
		private readonly AudioSource _source;

		public AudioPlayer()
		{
			var go = new GameObject("AudioPlayer");
			_source = go.AddComponent<AudioSource>();
		}

		public string ClipName => _source.clip != null ? _source.clip.name : string.Empty;

		public bool IsPlay => _source.isPlaying;

		public void Play(AudioClip clip)
		{
			_source.clip = clip;
			_source.Play();
		}
	}
}
