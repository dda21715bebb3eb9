/*
 * Shows a recipe as one input item and one output item, and wires the back and cook buttons to the
 * given callbacks.
 */
namespace Survival.Widgets {
  using Models;
  using Survival.Widgets.UI.Button;
  using System;
  using UnityEngine;

  public class UIBonfireResultDisplay : MonoBehaviour {

    [SerializeField] private UIBonfireResultSlot _input;
    [SerializeField] private UIBonfireResultSlot _output;
    
    [SerializeField] private UISimpleButton _back;
    [SerializeField] private UISimpleButton _cook;
    
    public void Listen(Action onBack, Action onCook) {
      _back.Listen(onBack);
      _cook.Listen(onCook);
    }

    public void Unlisten() {
      _back.Unlisten();
      _cook.Unlisten();
    }

    /// <summary>
    /// Only the first entry of Consume and of Result is shown, always with a count of 1 whatever
    /// the recipe amounts. An empty list throws here.
    /// </summary>
    public void SetRecipe(StationRecipe recipe) {
      _input.Set(recipe.Consume[0].Item, 1);
      _output.Set(recipe.Result[0].Item, 1);
    }
  }
}
