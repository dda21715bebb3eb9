/*
 * Implements IDataService on Unity's PlayerPrefs. Ints, floats and strings are stored as they are.
 * Bools, longs and objects are converted on the way in and converted back on the way out. Each
 * getter supplies its own default for a missing key.
 */
using System.Globalization;
using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Acme.Cloud.DataService
{
	/// <summary>
	/// IDataService over PlayerPrefs: longs as text, bools as 0/1, objects as JSON.
	/// </summary>
	public class PlayerPrefsDataService : IDataService
	{
		public bool Has(string key)
		{
			return PlayerPrefs.HasKey(key);
		}

		public void Delete(string key)
		{
			PlayerPrefs.DeleteKey(key);
		}

		public void Save()
		{
			PlayerPrefs.Save();
		}

		public bool GetBool(string key)
		{
			// Only a stored 1 reads as true. A missing key (default 0) or any other stored int,
			// such as 2, reads as false.
			return PlayerPrefs.GetInt(key, 0) == 1;
		}

		public void SetBool(string key, bool value)
		{
			PlayerPrefs.SetInt(key, value ? 1 : 0);
		}

		public int GetInt(string key)
		{
			// A missing key returns -1 rather than 0, so callers can tell an unset value from a
			// stored zero.
			return PlayerPrefs.GetInt(key, -1);
		}

		public void SetInt(string key, int value)
		{
			PlayerPrefs.SetInt(key, value);
		}

		public float GetFloat(string key)
		{
			return PlayerPrefs.GetFloat(key, 0f);
		}

		public void SetFloat(string key, float value)
		{
			PlayerPrefs.SetFloat(key, value);
		}

		public long GetLong(string key)
		{
			long value;
			// PlayerPrefs has no 64-bit setter, so longs are kept as invariant-culture text:
			// "9000000000" parses back to 9000000000, while a missing key ("0") or unparsable text
			// gives 0.
			return long.TryParse(PlayerPrefs.GetString(key, "0"), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
		}

		public void SetLong(string key, long value)
		{
			PlayerPrefs.SetString(key, value.ToString(CultureInfo.InvariantCulture));
		}

		public void SetString(string key, string value)
		{
			PlayerPrefs.SetString(key, value);
		}

		public T GetObject<T>(string key)
		{
			// A missing key returns default(T) without calling JsonUtility; only stored text is
			// parsed by FromJson.
			return PlayerPrefs.HasKey(key) ? JsonUtility.FromJson<T>(PlayerPrefs.GetString(key)) : default(T);
		}

		public void SetObject(string key, object value)
		{
			PlayerPrefs.SetString(key, JsonUtility.ToJson(value));
		}
	}
}
