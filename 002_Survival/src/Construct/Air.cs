namespace Construct
{
	/// <summary>
	/// Where a construction sits on the grid: a floor piece (Ground), on the middle of a floor
	/// piece (Center), or on its edge (Wall).
	/// </summary>
	public enum Air
	{
		Ground,
		Center,
		Wall
	}
}
