namespace Advertising.Interfaces
{
	/// <summary>
	/// Native ads of one ad backend: a list the game walks through and reports clicks and
	/// impressions on.
	/// </summary>
	public interface INativeProvider
	{
		void LoadMore();
		int Total();
		string GetCurrentJSON();
		int GetCurrentIndex();
		void SendClick(int index);
		void SendImpression(int index);
		void Clean();
		bool IsPackageExists(string package);
	}
}
