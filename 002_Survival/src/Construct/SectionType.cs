namespace Construct
{
	/// <summary>
	/// What a construction needs under or beside it to be built.
	/// </summary>
	public enum SectionType
	{
		InWaterConnected,
		InWater,
		Center,
		Ground,
		AirGround
	}
}
