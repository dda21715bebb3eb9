using System;
using System.Collections.Generic;

namespace Containers.Models
{
	/// <summary>
	/// A saved storage: its uid and its cells in order.
	/// </summary>
	[Serializable]
	public class StorageJson
	{
		public string U;
		public List<CellData> C = new List<CellData>();
	}
}
