using Acme.Gui.Abstractions;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The collector station's panel; it is attached and detached as any panel.
	/// </summary>
	public class UICollectorPanel : AbstractPanel
	{
	}
}
