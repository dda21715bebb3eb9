namespace Survival.Windows
{
	/// <summary>
	/// Something the player can do with the action button (or the use button of the backpack):
	/// offered while IsActual for the screen, highest Priority first; Act does it.
	/// </summary>
	public interface IActivity
	{
		string Icon { get; }
		int Priority { get; }
		bool IsActual(ScreenState state);
		void Act();
		bool Check();
	}
}
