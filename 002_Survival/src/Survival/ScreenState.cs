namespace Survival
{
	/// <summary>
	/// What the screen shows. None, Object, Default, Play and Game are all the plain game screen
	/// (no window open), so they are one value.
	/// </summary>
	public enum ScreenState
	{
		None = 0,
		Object = None,
		Default = None,
		Play = None,
		Game = None,
		Pause,
		Backpack,
		Crafting,
		Station,
		Win
	}
}
