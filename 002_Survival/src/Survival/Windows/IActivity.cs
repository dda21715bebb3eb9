namespace Survival.Windows
{
	/// <summary>
	/// Something the player can do now (hit, pick up, build, fish...): its icon on the action
	/// button, its priority among the actual ones, whether it is actual on a screen, the act, and
	/// whether it would succeed now (the button blinks).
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
