using System;

namespace Acme.Market
{
	/// <summary>
	/// How a store offer is shown: its name key, icon and discount (0 for none).
	/// </summary>
	[Serializable]
	public class IAPItem
	{
		public string Uid;
		public string name_lang_key;
		public string Icon_id;
		public int discount;
	}
}
