using Advertising.Enums;

namespace Advertising.Interfaces
{
	/// <summary>
	/// The banner of one ad backend.
	/// </summary>
	public interface IBannerProvider
	{
		void Show(BannerPosition position, int scene = 0);
		void Hide();
	}
}
