namespace Survival
{
	/// <summary>
	/// What the screen shows. None, Object, Default, Play, Game and Win (back from a window) are all
	/// the plain game screen (no window open), so they are one value.
	/// </summary>
	public enum ScreenState
	{
		None = 0,
		Object = None,
		Default = None,
		Play = None,
		Game = None,
		Win = None,
		Pause,
		Backpack,
		Crafting,
		Station
	}
}
