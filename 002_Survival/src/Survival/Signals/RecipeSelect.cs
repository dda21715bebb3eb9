using Things.Models;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// A recipe was chosen in the crafting window.
	/// </summary>
	public class RecipeSelect : Signal<Recipe, RecipeSelect>
	{
	}
}
