using UnityEngine;

namespace Other
{
	/// <summary>
	/// Plays the sound effects of the player's tools on one audio source.
	/// </summary>
	[RequireComponent(typeof(AudioSource))]
	public class AudioPlayer : MonoBehaviour
	{
		private AudioSource _source;

		public string ClipName
		{
			get { return Source.clip == null ? null : Source.clip.name; }
		}

		public bool IsPlay
		{
			get { return Source.isPlaying; }
		}

		public void Play(AudioClip clip)
		{
			Source.clip = clip;
			Source.Play();
		}

		private AudioSource Source
		{
			get
			{
				if (_source == null)
					_source = GetComponent<AudioSource>();
				return _source;
			}
		}
	}
}
