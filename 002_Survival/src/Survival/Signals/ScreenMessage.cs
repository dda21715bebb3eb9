using Survival.Views.PrimitiveView.Models;
using Zenject;

namespace Survival.Signals
{
	/// <summary>
	/// Shows an item received on the screen.
	/// </summary>
	public class ScreenMessage : Signal<ItemAdd, ScreenMessage>
	{
	}
}
