/*
 * Runs the purchase flow on start: it checks a purchase and, on success, archives the same product
 * and token, then logs the archive message. It subscribes before calling Check because events
 * without listeners are skipped. It relies on CheckPurchase.instance having been set in an Awake
 * that ran before this Start.
 */
using UnityEngine;

namespace RalsaVel.Modules.CheckingPurchase
{
	public class TestScript : MonoBehaviour {

		void Start () 
		{
			CheckPurchase.instance.OnSuccessPurchace += OnSuccessPurchace;
			CheckPurchase.instance.OnSuccessArchive += OnSuccessArchive;

			CheckPurchase.instance.Check ("com.coins.1000", "PURCHASE_TOKEN_PLACEHOLDER");
		}


		#region CheckPurchaceCallBacks

		void OnSuccessPurchace (string productId, string token, string log) 
		{
			Debug.Log("Success Purchase: " + productId);
			CheckPurchase.instance.ArhivePurchase (productId, token);
		}

		void OnSuccessArchive (string productId, string token, string log) 
		{
			Debug.Log (log);
		}

		#endregion
	}
}
