namespace Acme.Localization.Signals
{
	/// <summary>
	/// The localization signals.
	/// </summary>
	public class LocalizationSignal
	{
		/// <summary>
		/// The language changed: texts shown must be read again.
		/// </summary>
		public class OnLanguageChanged : Zenject.Signal<OnLanguageChanged>
		{
		}
	}
}
