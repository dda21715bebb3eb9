namespace Save.Models
{
	/// <summary>
	/// How a dead player comes back: not chosen yet (game over), a new game, after a video, or
	/// for coins.
	/// </summary>
	public enum RespawnType
	{
		None,
		NewGame,
		Video,
		Dublon
	}
}
