namespace Acme.Interfaces
{
	/// <summary>
	/// An on-screen input (stick or touchpad) that the HUD stops listening to.
	/// </summary>
	public interface IJoypad
	{
		void Unlisten();
	}
}
