using Observer.Interfaces;

namespace Observer.Models
{
	/// <summary>
	/// A value known by key. A shared one, once registered with the ObserverManager, is the same
	/// instance for every manager that registers or reads that key.
	/// </summary>
	public class Observable<T> : IObserver<T>
	{
		public Observable(string key, bool shared)
		{
			Key = key;
			Shared = shared;
		}

		public string Key { get; private set; }

		public bool Shared { get; private set; }

		public T Value { get; private set; }

		public void SetValue(T value)
		{
			Value = value;
		}
	}
}
