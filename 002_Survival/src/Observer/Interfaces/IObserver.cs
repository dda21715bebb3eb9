namespace Observer.Interfaces
{
	/// <summary>
	/// Read side of a shared value.
	/// </summary>
	public interface IObserver<T>
	{
		T Value { get; }
	}
}
