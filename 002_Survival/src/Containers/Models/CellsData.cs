using System.Collections.Generic;
using System.Linq;
using Things.Models;

namespace Containers.Models
{
	/// <summary>
	/// A flat list of saved cells gathered from several storages or made from ingredients.
	/// </summary>
	public class CellsData
	{
		public List<CellData> Cells { get; set; } = new List<CellData>();

		public CellsData()
		{
		}

		public CellsData(Ingredient[] ingredients)
		{
			Cells = ingredients.Select(i => new CellData { U = i.Thing.Uid, Q = i.Amount }).ToList();
		}

		public void AddRange(IEnumerable<CellData> cells)
		{
			Cells.AddRange(cells);
		}
	}
}
