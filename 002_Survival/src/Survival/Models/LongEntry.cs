using System;

namespace Survival.Models
{
	/// <summary>
	/// A saved number under a key (a station's paid cells, its coins...).
	/// </summary>
	[Serializable]
	public class LongEntry
	{
		public string Key;
		public long Value;
	}
}
