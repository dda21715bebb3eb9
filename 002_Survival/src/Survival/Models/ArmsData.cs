using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// The tools the player holds (asset ArmsData.json): by name, with reach, damage, clips.
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/ArmsData", fileName = "ArmsData")]
	public class ArmsData : ScriptableObject
	{
		[Serializable]
		public class Entry
		{
			public string Name;
			public GameObject MeshObject;
			public string Draw = "Draw";
			public string Use = "Use";
			public List<ToolsAudio> Clips = new List<ToolsAudio>();
			public float Distance;
			public int Damage;
		}

		public List<Entry> List = new List<Entry>();

		public Entry Get(string uid)
		{
			return List.Find(e => e.Name == uid);
		}
	}
}
