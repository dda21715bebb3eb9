using System;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// The clips a tool plays in one state.
	/// </summary>
	[Serializable]
	public class ToolsAudio
	{
		public ToolsAudioState AudioState;
		public AudioClip[] Clips = new AudioClip[0];
	}
}
