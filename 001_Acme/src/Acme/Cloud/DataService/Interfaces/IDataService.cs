namespace Acme.Cloud.DataService.Interfaces
{
	/// <summary>
	/// The game's saved values by key. Save writes them to the device.
	/// </summary>
	public interface IDataService
	{
		bool Has(string key);
		void Delete(string key);
		void Save();
		bool GetBool(string key);
		void SetBool(string key, bool value);
		/// <summary>-1 when the key is absent (no data).</summary>
		int GetInt(string key);
		void SetInt(string key, int value);
		float GetFloat(string key);
		void SetFloat(string key, float value);
		long GetLong(string key);
		void SetLong(string key, long value);
		void SetString(string key, string value);
		/// <summary>Null (default) when the key is absent.</summary>
		T GetObject<T>(string key);
		void SetObject(string key, object value);
	}
}
