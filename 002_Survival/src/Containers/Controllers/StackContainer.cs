using System;
using System.Collections.Generic;
using System.Linq;
using Containers.Models;
using Things.Models;

namespace Containers.Controllers
{
	/// <summary>
	/// The player's inventory as one pile over the belt and the backpack: items stack up to their
	/// stack size, first on existing stacks, then in empty cells, backpack first.
	/// </summary>
	public class StackContainer
	{
		public const string BeltUid = "Belt";
		public const string BackpackUid = "Backpack";
		public const int BeltSize = 5;
		public const int BackpackSize = 20;

		private readonly Items _items;
		private readonly List<CellContainer> _containers;

		public StackContainer(ContainersFactory factory, Items items)
		{
			_items = items;
			_containers = new List<CellContainer>
			{
				factory.Cell(factory.Container(BackpackUid, BackpackSize)),
				factory.Cell(factory.Container(BeltUid, BeltSize))
			};
		}

		/// <summary>
		/// The backpack storage.
		/// </summary>
		public IStorage Storage => _containers[0].Storage;

		private IEnumerable<Cell> Cells => _containers.SelectMany(c => c.Storage.Cells);

		public bool IsEnoughSpace(ThingType thing, int count)
		{
			Item item = _items.Get(thing);
			if (item == null) return false;
			int room = 0;
			foreach (Cell cell in Cells)
			{
				if (!cell.IsAvailable) continue;
				if (cell.IsEmpty()) room += item.StackSize;
				else if (cell.Thing.Uid == thing) room += Math.Max(0, item.StackSize - cell.Quantity);
			}
			return room >= count;
		}

		/// <summary>
		/// Puts all count units, or nothing and false when they do not fit.
		/// </summary>
		public bool Put(ThingType thing, int count)
		{
			if (!IsEnoughSpace(thing, count)) return false;
			Item item = _items.Get(thing);
			foreach (Cell cell in Cells.Where(c => !c.IsEmpty() && c.Thing.Uid == thing && c.IsAvailable))
				count -= Add(cell, item, count);
			foreach (Cell cell in Cells.Where(c => c.IsEmpty() && c.IsAvailable))
				count -= Add(cell, item, count);
			Fire();
			return true;
		}

		private static int Add(Cell cell, Item item, int count)
		{
			int added = Math.Min(count, Math.Max(0, item.StackSize - cell.Quantity));
			cell.Put(item, added);
			return added;
		}

		public void Remove(ThingType thing)
		{
			Remove(thing, 1);
		}

		/// <summary>
		/// Takes count units away, backpack first.
		/// </summary>
		public void Remove(ThingType thing, int count)
		{
			foreach (Cell cell in Cells.Where(c => !c.IsEmpty() && c.Thing.Uid == thing))
			{
				if (count <= 0) break;
				int removed = Math.Min(count, cell.Quantity);
				cell.Remove(removed);
				count -= removed;
			}
			Fire();
		}

		/// <summary>
		/// Whether the backpack (the Storage) holds the thing.
		/// </summary>
		public bool Contains(ThingType thing)
		{
			return Storage.Cells.Any(c => !c.IsEmpty() && c.Thing.Uid == thing);
		}

		public int Count(string uid)
		{
			return Cells.Where(c => !c.IsEmpty() && c.Thing.Uid.Uid == uid).Sum(c => c.Quantity);
		}

		/// <summary>
		/// The selected cell (the item in hand), or null.
		/// </summary>
		public Cell Selected()
		{
			return _containers.Select(c => c.Selected()).FirstOrDefault(c => c != null);
		}

		public void RemoveSelected()
		{
			Cell cell = Selected();
			if (cell == null) return;
			cell.Remove(1);
			Fire();
		}

		public void Deselect()
		{
			foreach (CellContainer container in _containers)
				container.Deselect();
		}

		public void Listen(Action onChange)
		{
			foreach (CellContainer container in _containers)
				container.Storage.Listen(onChange);
		}

		public void Unlisten(Action onChange)
		{
			foreach (CellContainer container in _containers)
				container.Storage.Unlisten(onChange);
		}

		private void Fire()
		{
			foreach (CellContainer container in _containers)
				container.Storage.Fire();
		}
	}
}
