using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// A data asset whose table is filled from a spreadsheet download; Clear empties it first.
	/// </summary>
	public abstract class DownloadableScriptableObject : ScriptableObject
	{
		public abstract void Clear();
	}
}
