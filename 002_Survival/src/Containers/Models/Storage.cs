using System;
using System.Collections.Generic;
using System.Linq;

namespace Containers.Models
{
	/// <summary>
	/// The cells of one container, resizable, with change listeners.
	/// </summary>
	public class Storage : IStorage
	{
		public class Settings
		{
			public string Uid;
			public int Size;
		}

		private readonly List<Action> _listeners = new List<Action>();

		public Storage(Settings settings)
		{
			Uid = settings.Uid;
			Cells = new Cell[0];
			Resize(settings.Size);
		}

		public string Uid { get; }
		public Cell[] Cells { get; private set; }
		public int Length => Cells.Length;
		public Cell Selected => Cells.FirstOrDefault(c => c.Selected);

		/// <summary>
		/// Grows with empty cells or shrinks from the end; then tells the listeners.
		/// </summary>
		public void Resize(int size)
		{
			var cells = new Cell[size];
			for (int i = 0; i < size; i++)
				cells[i] = i < Cells.Length ? Cells[i] : new Cell();
			Cells = cells;
			Fire();
		}

		public void Fire()
		{
			foreach (Action listener in _listeners.ToArray())
				listener();
		}

		public void Listen(Action onChange)
		{
			_listeners.Add(onChange);
		}

		public void Unlisten(Action onChange)
		{
			_listeners.Remove(onChange);
		}
	}
}
