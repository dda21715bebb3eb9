namespace Advertising.Interfaces
{
	/// <summary>
	/// Native ads of one ad backend (the type its providers name; the game shows no native ads).
	/// </summary>
	public interface INativeProvider
	{
	}
}
