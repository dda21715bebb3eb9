namespace Acme.Localization.Interfaces
{
	/// <summary>
	/// Texts of the current language by dotted key, e.g. "Popups.Alert.Header".
	/// </summary>
	public interface ILocalization
	{
		string Get(string key);
		string Get(string section, string key);
	}
}
