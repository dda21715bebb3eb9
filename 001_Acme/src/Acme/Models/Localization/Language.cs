using System;
using UnityEngine;

namespace Acme.Models.Localization
{
	/// <summary>
	/// The texts of one language (asset Language.json): entries of a dotted key and its text.
	/// </summary>
	[CreateAssetMenu(menuName = "Acme/Language", fileName = "Language")]
	public class Language : ScriptableObject
	{
		public string Name;
		public Entry[] Entries = new Entry[0];

		[Serializable]
		public class Entry
		{
			public string Key;
			public string Value;
		}
	}
}
