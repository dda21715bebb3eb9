using System.Collections.Generic;
using Observer.Models;

namespace Observer
{
	/// <summary>
	/// Shares values by key between managers: the first shared Observable registered (or asked for)
	/// under a key is the one every later caller gets.
	/// </summary>
	public class ObserverManager
	{
		private readonly Dictionary<string, object> _observables = new Dictionary<string, object>();

		public void RegisterObservable<T>(ref Observable<T> observable)
		{
			if (!observable.Shared)
				return;
			object existing;
			if (_observables.TryGetValue(observable.Key, out existing))
				observable = (Observable<T>)existing;
			else
				_observables[observable.Key] = observable;
		}

		public Observable<T> GetObserver<T>(string key)
		{
			object existing;
			if (!_observables.TryGetValue(key, out existing))
			{
				existing = new Observable<T>(key, true);
				_observables[key] = existing;
			}
			return (Observable<T>)existing;
		}
	}
}
