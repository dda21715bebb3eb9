namespace Advertising.Enums
{
	/// <summary>
	/// Where a banner is shown; sent to the native side as its integer, so the order is fixed.
	/// </summary>
	public enum BannerPosition
	{
		HorizontalBottomCenter,
		HorizontalTopCenter,
		VerticalLeftCenter,
		VerticalRightCenter
	}
}
