namespace Acme.Gui.Interfaces
{
	/// <summary>
	/// A window that takes a value when it opens; Open runs before the window shows.
	/// </summary>
	public interface IOpen<T>
	{
		void Open(T value);
	}
}
