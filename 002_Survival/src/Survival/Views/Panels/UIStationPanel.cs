using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
	/// <summary>
	/// What the station panels share: the station's name, its input and output cell grids (a storage
	/// goes to the grid it was first shown in: the input grid, or the output grid once the input one
	/// is taken), and lock buttons over the first input cells that open them.
	/// </summary>
	public abstract class UIStationPanel : AbstractPanel
	{
		[SerializeField] private Text _header;
		[SerializeField] private UIDragContainerDisplay _input;
		[SerializeField] private UIDragContainerDisplay _output;
		[SerializeField] private UIVideoButton _lock;

		private readonly Dictionary<IStorage, UIDragContainerDisplay> _shown = new Dictionary<IStorage, UIDragContainerDisplay>();
		private readonly List<UIVideoButton> _locks = new List<UIVideoButton>();
		private UIDragItem _dragItem;

		protected void ListenStation(string header, UIDragItem dragItem)
		{
			_header.text = header;
			_dragItem = dragItem;
		}

		public override void Unlisten()
		{
			base.Unlisten();
			foreach (var cellLock in _locks)
				cellLock.Unlisten();
			_shown.Clear();
		}

		public void ContainerListen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, IStorage storage)
		{
			var display = Display(storage);
			display.Initialize(storage);
			display.Listen(onClick, onDrag, _dragItem);
			display.Refresh();
		}

		public void ContainerUnlisten(IStorage storage)
		{
			Display(storage).Unlisten();
		}

		public void Refresh(IStorage storage)
		{
			Display(storage).Refresh();
		}

		public void Deactivate(int index, bool instantly)
		{
			if (index >= _locks.Count)
				return;
			if (!instantly)
				_locks[index].SetBlink(false);
			_locks[index].gameObject.SetActive(false);
		}

		/// <summary>
		/// Shows a storage in the output grid (before any is shown in the input grid).
		/// </summary>
		protected void ShowOutput(IStorage storage)
		{
			_shown[storage] = _output;
			_output.Initialize(storage);
			_output.Refresh();
		}

		protected UIDragContainerDisplay Display(IStorage storage)
		{
			UIDragContainerDisplay display;
			if (!_shown.TryGetValue(storage, out display))
			{
				display = _shown.ContainsValue(_input) ? _output : _input;
				_shown[storage] = display;
			}
			return display;
		}

		/// <summary>
		/// Puts a lock over each of the first count input cells (all locked again), each opening
		/// its cell index.
		/// </summary>
		protected void Lock(int count, Action<int> onOpen)
		{
			while (_locks.Count < count)
				_locks.Add(Instantiate(_lock, transform, false));
			for (var i = 0; i < _locks.Count; i++)
			{
				var locked = i < count;
				_locks[i].gameObject.SetActive(locked);
				if (!locked)
					continue;
				if (i < _input.Cells.Count)
					_locks[i].transform.SetParent(_input.Cells[i].transform, false);
				_locks[i].Listen(onOpen, i);
			}
		}

		protected IEnumerable<UIVideoButton> Locks
		{
			get { return _locks; }
		}

		protected bool IsLocked(int index)
		{
			return index < _locks.Count && _locks[index].gameObject.activeSelf;
		}
	}
}
