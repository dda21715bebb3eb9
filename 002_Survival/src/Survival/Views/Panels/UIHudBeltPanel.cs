using System;
using Acme.Gui.Abstractions;
using Containers;
using Survival.Widgets;
using Things.Enums;
using UnityEngine;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The quick-item belt on the HUD: one cell per belt slot, a tap selects the slot; it hides while
	/// the belt bar is hidden. Pressing a cell by its item's kind or uid is how world taps pick the
	/// tool they need.
	/// </summary>
	public class UIHudBeltPanel : AbstractPanel
	{
		[SerializeField] private UIContainerDisplay _cells;

		private IStorage _storage;
		private Action<int> _onClick;

		public void Initialize(IStorage storage)
		{
			_storage = storage;
			_cells.Initialize(storage);
		}

		public void Listen(Action<int> onClick)
		{
			_onClick = onClick;
			_cells.Listen(onClick);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_onClick = null;
			_cells.Unlisten();
		}

		public void OnHideBeltBar(bool hide)
		{
			_cells.gameObject.SetActive(!hide);
		}

		public void Refresh()
		{
			_cells.Refresh();
		}

		public bool PressCellButton(ThingClass kind)
		{
			return Press(Array.FindIndex(_storage.Cells, x => x.Thing != null && x.Thing.Kind == kind));
		}

		public bool PressCellButton(string uid)
		{
			return Press(Array.FindIndex(_storage.Cells, x => x.Thing != null && x.Thing.Uid.Uid == uid));
		}

		private bool Press(int index)
		{
			if (index < 0 || _onClick == null)
				return false;
			_onClick(index);
			return true;
		}
	}
}
