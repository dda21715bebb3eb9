/*
 * Shows the visible recipes in ascending Order and fires the select signal with the tapped recipe,
 * unless the "IsCrafting" observer is true. FocusOnRecipie stores a recipe index, and the next
 * Listen scrolls to it once.
 */
namespace Survival.Windows.Panels
{

	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Observer;
	using Observer.Interfaces;
	using Survival.Interfaces;
	using Survival.Signals;
	using Survival.Views.Panels;
	using Things.Models;
	using UnityEngine;

	public class RecipesManager : ICrafting

    {
	    private readonly UIRecipesPanel _view;
	    private readonly RecipeSelect _onSelect;
	    private readonly Controllers.SaveGameManager _saveGame;
	    private readonly ObserverManager _observerManager;
	    private readonly List<Recipe> _recipes;
	    private readonly Save.Models.PlayerJson _player;
	    
	    private Observer.Interfaces.IObserver<bool> _isCrafting;
	    
	    /// <summary>
	    /// Pending focus index; -1 means none, and Listen clears it after use.
	    /// </summary>
	    private int _index = -1;
	    
		public string Uid => "Recipes";

		public RecipesManager(UIRecipesPanel view, Items items, RecipeSelect onSelect, Controllers.SaveGameManager saveGame, ObserverManager observerManager)
		{

			_onSelect = onSelect;
			_saveGame = saveGame;
			_observerManager = observerManager;
			var visibleRecipes = items.Recipes.Where(recipe => recipe.IsVisible);
			// The recipe list is a snapshot taken in the constructor. List.Sort is unstable, so
			// recipes with equal Order have no fixed order.
			_recipes = visibleRecipes.ToList();
			_recipes.Sort((a, b) => a.Order.CompareTo(b.Order));
			_view = view;
			
            _isCrafting = _observerManager.GetObserver<bool>("IsCrafting");
        }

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
			
			_view.Listen(OnSlot, OnReset);
			_view.SetRecipes(_recipes);
			_view.Deselect();
			if (_index != -1)
			{
				_view.FocusElement(_index);
				_index = -1;
			}
		}

		public void Unlisten()
		{
			_view.Unlisten();
		}

		private void OnSlot(int index)
		{
			// Taps are ignored while crafting is in progress.
			if (_isCrafting.Value) return; 
			_view.Select(index);
			_onSelect.Fire(_recipes[index]);
		}

		private void OnReset()
		{
		}

		public void FocusOnRecipie(string value)
		{
			if (string.IsNullOrEmpty(value))
			{
				_index = -1;
				return;
			}

			// FindIndex gives -1 when no Uid matches, so nothing is focused.
			_index = _recipes.FindIndex(f => f.Uid == value);
		}
	}
}
