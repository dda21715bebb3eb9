using System.Collections;
using System.Collections.Generic;

namespace Other
{
	/// <summary>
	/// Several values under one key, in the order they were added; a key whose last value is
	/// removed goes away.
	/// </summary>
	public class DictionaryList<TKey, TValue> : IEnumerable<KeyValuePair<TKey, List<TValue>>>
	{
		private readonly Dictionary<TKey, List<TValue>> _values = new Dictionary<TKey, List<TValue>>();

		public List<TValue> this[TKey key]
		{
			get { return _values[key]; }
		}

		public bool ContainsKey(TKey key)
		{
			return _values.ContainsKey(key);
		}

		public void Add(TKey key, TValue value)
		{
			List<TValue> values;
			if (!_values.TryGetValue(key, out values))
			{
				values = new List<TValue>();
				_values[key] = values;
			}
			values.Add(value);
		}

		public void Remove(TKey key, TValue value)
		{
			List<TValue> values;
			if (_values.TryGetValue(key, out values) && values.Remove(value) && values.Count == 0)
				_values.Remove(key);
		}

		public IEnumerator<KeyValuePair<TKey, List<TValue>>> GetEnumerator()
		{
			return _values.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
