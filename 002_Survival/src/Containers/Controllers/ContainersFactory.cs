using System.Collections.Generic;
using System.Linq;
using Containers.Models;
using Save.Models;
using Survival.Models;
using Things.Models;

namespace Containers.Controllers
{
	/// <summary>
	/// Owns every storage and saved entry of the player by uid, hands out the same object for the
	/// same uid, and writes them to / reads them from the player record.
	/// </summary>
	public class ContainersFactory
	{
		private readonly Items _items;
		private readonly Dictionary<string, Storage> _storages = new Dictionary<string, Storage>();
		private readonly Dictionary<string, CellContainer> _cells = new Dictionary<string, CellContainer>();
		private readonly Dictionary<string, LongEntry> _entries = new Dictionary<string, LongEntry>();

		public ContainersFactory(Items items)
		{
			_items = items;
		}

		/// <summary>
		/// The storage with this uid, made with size cells the first time.
		/// </summary>
		public IStorage Container(string uid, int size)
		{
			Storage storage;
			if (!_storages.TryGetValue(uid, out storage))
			{
				storage = new Storage(new Storage.Settings { Uid = uid, Size = size });
				_storages.Add(uid, storage);
			}
			return storage;
		}

		public CellContainer Cell(IStorage storage)
		{
			CellContainer cell;
			if (!_cells.TryGetValue(storage.Uid, out cell) || cell.Storage != storage)
			{
				cell = new CellContainer(storage, _items);
				_cells[storage.Uid] = cell;
			}
			return cell;
		}

		public CellContainer Cell(Storage.Settings settings)
		{
			return Cell(Container(settings.Uid, settings.Size));
		}

		/// <summary>
		/// The saved entry stored under key (the definition's key plus its owner's uid); it keeps the
		/// definition's key and starts from its value.
		/// </summary>
		public LongEntry Entry(string key, LongEntry definition)
		{
			LongEntry entry;
			if (!_entries.TryGetValue(key, out entry))
			{
				entry = new LongEntry { Key = definition.Key, Value = definition.Value };
				_entries.Add(key, entry);
			}
			return entry;
		}

		public void RemoveContainer(string uid)
		{
			_storages.Remove(uid);
			_cells.Remove(uid);
		}

		/// <summary>
		/// Resizes the backpack.
		/// </summary>
		public void Resize(int newSize)
		{
			_storages[StackContainer.BackpackUid].Resize(newSize);
		}

		/// <summary>
		/// Fills the storages and entries from the record; objects already handed out keep
		/// their identity.
		/// </summary>
		public void Load(PlayerJson player)
		{
			if (player.Containers != null)
				foreach (StorageJson json in player.Containers)
				{
					var storage = (Storage) Container(json.U, json.C.Count);
					if (storage.Length != json.C.Count) storage.Resize(json.C.Count);
					for (int i = 0; i < json.C.Count; i++)
					{
						storage.Cells[i].Reset();
						if (!string.IsNullOrEmpty(json.C[i].U))
							storage.Cells[i].Put(_items.Get(json.C[i].U), json.C[i].Q);
					}
					storage.Fire();
				}
			if (player.Entries != null && player.UidEntries != null)
				for (int i = 0; i < player.Entries.Length && i < player.UidEntries.Length; i++)
					Entry(player.UidEntries[i], player.Entries[i]).Value = player.Entries[i].Value;
		}

		public void Save(PlayerJson player)
		{
			player.Containers = _storages.Values.Select(s => new StorageJson
			{
				U = s.Uid,
				C = s.Cells.Select(c => c.IsEmpty()
					? new CellData()
					: new CellData { U = c.Thing.Uid.Uid, Q = c.Quantity }).ToList()
			}).ToList();
			player.UidEntries = _entries.Keys.ToArray();
			player.Entries = _entries.Values.ToArray();
		}

		/// <summary>
		/// Empties every storage and forgets the entries (the player lost everything).
		/// </summary>
		public void RemoveAllContainers()
		{
			foreach (Storage storage in _storages.Values)
			{
				foreach (Cell cell in storage.Cells)
					cell.Reset();
				storage.Fire();
			}
			_entries.Clear();
		}
	}
}
