namespace Acme.Gui.Interfaces
{
	/// <summary>
	/// A panel of the in-game HUD; HudPanelManager shows every bound IHud.
	/// </summary>
	public interface IHud : IPanel
	{
	}
}
