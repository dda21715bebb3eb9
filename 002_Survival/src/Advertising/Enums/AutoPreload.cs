namespace Advertising.Enums
{
	/// <summary>
	/// Bits of the autopreload mask given to a controller: each set bit keeps that ad type loaded.
	/// </summary>
	public static class AutoPreload
	{
		public const int Video = 1;
		public const int Interstitial = 2;
	}
}
