namespace Advertising.Interfaces
{
	/// <summary>
	/// One ad backend: hands out its providers, each created once.
	/// </summary>
	public interface IAdvertiseController
	{
		IAdvertiseProvider Video();
		IAdvertiseProvider Interstitial();
		IBannerProvider Banner();
	}
}
