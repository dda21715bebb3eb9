namespace Advertising.Enums
{
	/// <summary>
	/// Kind of ad a reward came from.
	/// </summary>
	public enum AdvertiseType
	{
		Video
	}
}
