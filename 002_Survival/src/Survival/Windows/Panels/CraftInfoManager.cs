/*
 * Drives the recipe panel of the crafting window against the backpack container, one craft at a
 * time. Listen subscribes to recipe picks, container changes and the craft button and draws once;
 * Unlisten undoes the same three. OnCraft takes the ingredients and starts the timer. Step counts
 * the timer down by Time.deltaTime. Finish pays out the results, clears the shared IsCrafting flag
 * and redraws.
 */
using System.Linq;
using Acme.Localization.Controllers;
using Containers.Controllers;
using Observer;
using Observer.Models;
using Spreadsheets.Stepables;
using Statistics.Signals;
using Survival.Interfaces;
using Survival.Signals;
using Survival.Views.Panels;
using Things.Models;
using UnityEngine;

namespace Survival.Windows.Panels
{
	/// <summary>
	/// The crafting window's recipe panel ("CraftInfo"): shows the recipe picked in the list with
	/// what the backpack holds of its ingredients. Crafting takes the ingredients at once, runs for
	/// the recipe's duration (the shared "IsCrafting" is on meanwhile, so the list ignores picks) and
	/// then puts the results into the backpack and reports ItemCrafted and "craft.item."+uid.
	/// </summary>
	public class CraftInfoManager : ICrafting, IStepable
	{
		private readonly UICraftInfoPanel _view;
		private readonly RecipeSelect _onSelect;
		private readonly StackContainer _container;
		private readonly Items _items;
		private readonly LocalizationManager _localization;
		private readonly ItemCrafted _itemCrafted;
		private readonly Observable<bool> _isCrafting;
		private readonly StatisticsInc _statisticsInc;

		private Recipe _recipe;
		/// <summary>
		/// _recipe is the one shown and _crafting the one running; picking another recipe mid-craft
		/// changes only _recipe.
		/// </summary>
		private Recipe _crafting;
		private float _left;

		public CraftInfoManager(UICraftInfoPanel view, RecipeSelect onSelect, StackContainer container, Items items,
			LocalizationManager localization, ItemCrafted itemCrafted, ObserverManager observerManager, StatisticsInc statisticsInc)
		{
			_view = view;
			_onSelect = onSelect;
			_container = container;
			_items = items;
			_localization = localization;
			_itemCrafted = itemCrafted;
			_isCrafting = observerManager.GetObserver<bool>("IsCrafting");
			_statisticsInc = statisticsInc;
		}

		public string Uid => "CraftInfo";

		/// <summary>
		/// Step uses _crafting, so it needs this to be false.
		/// </summary>
		public bool IsPaused => _crafting == null;

		public void Attach(Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{
			_onSelect.Listen(OnSelect);
			_container.Listen(Refresh);
			_view.Listen(OnCraft);
			Refresh();
		}

		public void Unlisten()
		{
			_onSelect.Unlisten(OnSelect);
			_container.Unlisten(Refresh);
			_view.Unlisten();
		}

		public void Step()
		{
			_left -= Time.deltaTime;
			// Example: Duration 10 with 4 seconds left gives 1 - 0.4 = 0.6; a zero Duration shows
			// full.
			_view.SetProgress(_crafting.Duration > 0 ? 1f - Mathf.Clamp01(_left / _crafting.Duration) : 1f);
			if (_left <= 0f)
				Finish();
		}

		private void OnSelect(Recipe recipe)
		{
			_recipe = recipe;
			Refresh();
		}

		private void Refresh()
		{
			if (_recipe == null)
			{
				_view.Hide();
				return;
			}
			_items.Resolve(_recipe.Consume, _recipe.Result);
			var result = _recipe.Result[0];
			_view.Show(result.Item.Icon, _localization.Get(result.Thing.Uid, "Name"));
			_view.SetResources(
				_recipe.Consume.Select(x => x.Item.Icon).ToArray(),
				_recipe.Consume.Select(x => x.Amount).ToArray(),
				_recipe.Consume.Select(x => _container.Count(x.Thing.Uid)).ToArray());
			// The button is enabled only while no craft runs and CanCraft holds.
			_view.SetCraft(_crafting == null && CanCraft(_recipe));
		}

		private bool CanCraft(Recipe recipe)
		{
			// Needs every ingredient in full and room in the container for every result at its
			// current fill.
			return recipe.Consume.All(x => _container.Count(x.Thing.Uid) >= x.Amount)
				&& recipe.Result.All(x => _container.IsEnoughSpace(x.Thing, x.Amount));
		}

		private void OnCraft()
		{
			if (_crafting != null || _recipe == null || !CanCraft(_recipe))
				return;
			// Ingredients are taken at the start, not at Finish.
			foreach (var ingredient in _recipe.Consume)
				_container.Remove(ingredient.Thing, ingredient.Amount);
			_crafting = _recipe;
			_left = _recipe.Duration;
			_isCrafting.SetValue(true);
			// A zero or negative Duration finishes in the same call, without any Step.
			if (_left <= 0f)
				Finish();
			else
				Refresh();
		}

		private void Finish()
		{
			foreach (var result in _crafting.Result)
				_container.Put(result.Thing, result.Amount);
			_statisticsInc.Fire("craft.item." + _crafting.Uid);
			// Cleared before Refresh so the craft button can be enabled again.
			_crafting = null;
			_isCrafting.SetValue(false);
			_view.SetProgress(0f);
			_itemCrafted.Fire();
			Refresh();
		}
	}
}
