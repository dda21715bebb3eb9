namespace Extentons.NativeBridge
{
	/// <summary>
	/// Calls methods of a native object by name.
	/// </summary>
	public interface INativeBridge
	{
		void Invoke(string method, params object[] args);
		T Invoke<T>(string method, params object[] args);
	}
}
