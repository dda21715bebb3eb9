/*
 * Lazily created singleton holding server status codes, endpoint bases and query key names, from
 * which it builds the check and archive URL templates. Both templates embed the app identifier and
 * leave {0} for the product id and {1} for the token, to be filled by string.Format in
 * CheckPurchase.
 */
using UnityEngine;

namespace RalsaVel.Modules.CheckingPurchase
{
	public class Settings 
	{
		/// <summary>
		/// Compared as strings against the reply's status field, so the server's values must match
		/// these texts exactly.
		/// </summary>
		public const string statusWrongParametrs = "400";
		public const string statusInternalError = "500";
		public const string statusTokenExpired = "410";
		public const string statusTokenWrong = "406";
		public const string statusPurchaseRefound = "402";
		public const string statusSuccess = "200";

		private static Settings _instance;

		public string _checkAPI = "http://127.0.0.1:8790/gameserver/check-in-app";
		public string _archiveAPI = "http://127.0.0.1:8790/gameserver/archive-in-app";

		public string keyPackageName = "package_name";
		public string keyProductId = "product_id";
		public string keyToken = "token";
		public string keyStatus = "status";

		public static Settings instance {
			get{
				if (_instance == null) {
					_instance = new Settings ();
				}
				return _instance;
			}
		}

		public string packageName {
			get {
				return Application.identifier;
			}
		}

		public string checkUrl {
			get{
				// Produces base?package_name=<identifier>&product_id={0}&token={1}; the braces
				// stay literal here because the string is concatenated, not formatted.
				return _checkAPI + "?" + keyPackageName + "=" + packageName + "&" +
				keyProductId + "=" + "{0}" + "&" + keyToken + "=" + "{1}";
			}
		}

		public string archiveUrl {
			get{ 
				return _archiveAPI + "?" + keyPackageName + "=" + packageName + "&"	+
				keyProductId + "=" + "{0}" + "&" + keyToken + "=" + "{1}";
			}
		}
	}
}
