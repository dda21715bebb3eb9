using System.Linq;
using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
	/// <summary>
	/// Cell operations on one storage: selection, putting by index, and dropping a cell of another
	/// container onto one of its cells (move, stack up to the stack size, or swap).
	/// </summary>
	public class CellContainer
	{
		private readonly Items _items;

		public CellContainer(IStorage storage, Items items)
		{
			Storage = storage;
			_items = items;
		}

		public IStorage Storage { get; }

		public Cell Selected()
		{
			return Storage.Cells.FirstOrDefault(c => c.Selected);
		}

		/// <summary>
		/// Selects one cell; -1 selects none.
		/// </summary>
		public void Select(int index)
		{
			Deselect();
			if (index >= 0 && index < Storage.Cells.Length)
				Storage.Cells[index].Selected = true;
		}

		public void Deselect()
		{
			foreach (Cell cell in Storage.Cells)
				cell.Selected = false;
		}

		public int FindFirstEmpty()
		{
			return System.Array.FindIndex(Storage.Cells, c => c.IsEmpty());
		}

		public bool Contains(ThingType thing)
		{
			return Storage.Cells.Any(c => !c.IsEmpty() && c.Thing.Uid == thing);
		}

		public bool Full()
		{
			return FindFirstEmpty() < 0;
		}

		/// <summary>
		/// Puts count units of the item into the cell at index (none when index is outside).
		/// </summary>
		public void Put(int index, ThingType thing, int count)
		{
			if (index < 0 || index >= Storage.Cells.Length) return;
			Storage.Cells[index].Put(_items.Get(thing), count);
			Storage.Fire();
		}

		/// <summary>
		/// Moves the content of from into the cell at index: into an empty cell it moves, onto the
		/// same item it stacks as far as the stack size allows, onto another item the two swap.
		/// </summary>
		public void SwapOrCombine(int index, Cell from, CellContainer fromContainer)
		{
			Cell to = Storage.Cells[index];
			if (from == null || from == to || from.IsEmpty()) return;
			if (to.IsEmpty())
			{
				to.Set(from.Thing, from.Quantity, from.DurabilityPercent);
				from.Reset();
			}
			else if (to.Thing.Uid == from.Thing.Uid)
			{
				int moved = System.Math.Min(from.Quantity, System.Math.Max(0, to.Thing.StackSize - to.Quantity));
				if (moved == 0) return;
				to.Put(from.Thing, moved);
				from.Remove(moved);
			}
			else
			{
				Item thing = to.Thing;
				int quantity = to.Quantity;
				float durability = to.DurabilityPercent;
				to.Set(from.Thing, from.Quantity, from.DurabilityPercent);
				from.Set(thing, quantity, durability);
			}
			Storage.Fire();
		}
	}
}
