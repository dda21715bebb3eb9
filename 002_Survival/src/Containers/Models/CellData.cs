using System;

namespace Containers.Models
{
	/// <summary>
	/// A saved cell: item uid (empty for an empty cell) and quantity.
	/// </summary>
	[Serializable]
	public class CellData
	{
		public string U = string.Empty;
		public int Q;
	}
}
