namespace Survival.Map
{
	/// <summary>
	/// The map's location pins (IslandsManager holds one; the map shows its locations through
	/// LocationFactory).
	/// </summary>
	public class MarkerManager
	{
	}
}
