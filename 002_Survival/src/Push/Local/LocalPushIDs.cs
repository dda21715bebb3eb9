namespace Push.Local
{
	/// <summary>
	/// The slots of the game's local notifications; a new push in a slot replaces the old one.
	/// </summary>
	public enum LocalPushIDs
	{
		First = 1,
		Second = 2,
		Third = 3
	}
}
