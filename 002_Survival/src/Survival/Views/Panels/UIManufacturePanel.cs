/*
 * Shows a crafting station in one of two windows, the recipe list or the craft window, and turns
 * the station's callbacks into button listeners. Listen has to come first: it stores the backpack,
 * the recipes and the selection callback that OpenRecipiesPanel and Refresh read. Recipe slots are
 * made on demand and kept for reuse, so a later, shorter recipe list only hides the spare ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Localization.Controllers;
using Containers;
using Other.UISupport;
using Survival.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Survival.Views.Panels
{
	/// <summary>
	/// A crafting station: the recipe list (a slot per recipe, marked when the backpack holds its
	/// ingredients), or the craft window of the chosen recipe with the input and output cells, the
	/// time left and its progress, and the collect, speed-up and back-to-recipes buttons.
	/// </summary>
	public class UIManufacturePanel : UIStationPanel
	{
		[SerializeField] private GameObject _recipesWindow;
		[SerializeField] private GameObject _craftWindow;
		[SerializeField] private UIRecipeSlot _slot;
		[SerializeField] private UISimpleButton _recipesButton;
		[SerializeField] private UISimpleButton _speedUp;
		[SerializeField] private GameObject _noInternet;
		[SerializeField] private UISimpleButton _collect;
		[SerializeField] private Image _result;
		[SerializeField] private Text _time;
		[SerializeField] private Image _progress;

		[Inject] private LocalizationManager _localization;

		private readonly List<UIRecipeSlot> _slots = new List<UIRecipeSlot>();
		private IStorage _backpack;
		private StationRecipe[] _recipes;
		private Action<int> _onSelect;

		public bool RecipieWindowOpen
		{
			get { return _recipesWindow.activeSelf; }
		}

		public void Listen(string header, IStorage backpack, StationRecipe[] recipes, Action onRecipes, Action onSpeedUp,
			Action onCollect, Action<int> onSelect, UIDragItem dragItem)
		{
			ListenStation(header, dragItem);
			_backpack = backpack;
			_recipes = recipes;
			_onSelect = onSelect;
			_recipesButton.Listen(onRecipes);
			_speedUp.Listen(onSpeedUp);
			_collect.Listen(onCollect);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_recipesButton.Unlisten();
			_speedUp.Unlisten();
			_collect.Unlisten();
			foreach (var slot in _slots)
				slot.Unlisten();
		}

		public void OpenRecipiesPanel()
		{
			_craftWindow.SetActive(false);
			_recipesWindow.SetActive(true);
			// Grows the pool to one slot per recipe; slots are never removed.
			while (_slots.Count < _recipes.Length)
				_slots.Add(Instantiate(_slot, _recipesWindow.transform, false));
			for (var i = 0; i < _slots.Count; i++)
			{
				var shown = i < _recipes.Length;
				_slots[i].gameObject.SetActive(shown);
				if (!shown)
					continue;
				// A slot shows only the first result of its recipe.
				var result = _recipes[i].Result[0];
				_slots[i].Set(_localization.Get(result.Thing.Uid, "Name"), result.Item.Icon);
				// The slot index is the recipe's index in the array, which is what onSelect
				// receives.
				_slots[i].Listen(i, _onSelect);
			}
			Refresh();
		}

		public void OpenCraftWindow(StationRecipe recipe)
		{
			_recipesWindow.SetActive(false);
			_craftWindow.SetActive(true);
			// Stays hidden in the craft window until ShowRecipiesButton is called.
			_recipesButton.gameObject.SetActive(false);
			_result.SetSprite(recipe.Result[0].Item.Icon);
		}

		public void ShowRecipiesButton()
		{
			_recipesButton.gameObject.SetActive(true);
		}

		public void SetActiveCollect(bool active)
		{
			_collect.gameObject.SetActive(active);
		}

		public void ShowButtonSpeedUp(bool show, bool noInternet)
		{
			_speedUp.gameObject.SetActive(show);
			// The no-internet marker can show only together with the speed-up button.
			_noInternet.SetActive(show && noInternet);
		}

		public void Set(long seconds, float ratio)
		{
			// Minutes and seconds only: 125 gives "02:05", and 3725 seconds also gives "02:05"
			// because the hours are dropped.
			_time.text = TimeSpan.FromSeconds(seconds).ToString(@"mm\:ss");
			_progress.fillAmount = ratio;
		}

		/// <summary>
		/// Marks the recipes the backpack holds every ingredient of.
		/// </summary>
		public void Refresh()
		{
			// Bounded by both lengths, since Refresh may run before OpenRecipiesPanel has made the
			// slots.
			for (var i = 0; i < _recipes.Length && i < _slots.Count; i++)
			{
				if (CanCreate(_recipes[i]))
					_slots[i].Select();
				else
					_slots[i].Deselect();
			}
		}

		private bool CanCreate(StationRecipe recipe)
		{
			// Sums the quantities of all backpack cells holding the ingredient, matched by uid:
			// stacks of 3 and 4 meet an Amount of 6.
			return recipe.Consume.All(x => _backpack.Cells.Where(c => c.Thing != null && c.Thing.Uid.Uid == x.Thing.Uid).Sum(c => c.Quantity) >= x.Amount);
		}
	}
}
