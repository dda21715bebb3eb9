using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Localization.Controllers;
using Survival.UIController;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The crafting window's recipe list: a slot per recipe with its result's name and icon; a tap
	/// reports the slot, the selected slot is marked, focusing scrolls to a slot and marks it.
	/// </summary>
	public class UIRecipesPanel : AbstractPanel
	{
		[SerializeField] private UIRecipeSlot _slot;
		[SerializeField] private Transform _content;
		[SerializeField] private ScrollToObject _scroll;
		[SerializeField] private UISimpleButton _reset;

		[Inject] private LocalizationManager _localization;

		private readonly List<UIRecipeSlot> _slots = new List<UIRecipeSlot>();
		private Action<int> _onSlot;

		public void Listen(Action<int> onSlot, Action onReset)
		{
			_onSlot = onSlot;
			_reset.Listen(onReset);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_reset.Unlisten();
			foreach (var slot in _slots)
				slot.Unlisten();
		}

		public void SetRecipes(List<Recipe> recipes)
		{
			while (_slots.Count < recipes.Count)
				_slots.Add(Instantiate(_slot, _content, false));
			for (var i = 0; i < _slots.Count; i++)
			{
				var shown = i < recipes.Count;
				_slots[i].gameObject.SetActive(shown);
				if (!shown)
					continue;
				var result = recipes[i].Result[0];
				_slots[i].Set(_localization.Get(result.Thing.Uid, "Name"), result.Item.Icon);
				_slots[i].Listen(i, _onSlot);
			}
		}

		public void Select(int index)
		{
			Deselect();
			_slots[index].Select();
		}

		public void Deselect()
		{
			foreach (var slot in _slots)
				slot.Deselect();
		}

		public void FocusElement(int index)
		{
			_scroll.MoveToObject(index);
			Select(index);
		}
	}
}
