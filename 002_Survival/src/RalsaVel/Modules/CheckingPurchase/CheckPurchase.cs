/*
 * Persistent singleton that checks a purchase token with a server and can later ask the server to
 * archive it, reporting outcomes through events. Check and ArhivePurchase both start
 * WaitServerAnswer, which fills a Settings URL template, reads the status field of the JSON reply
 * and maps the status to an event. Check outcomes go to OnSuccessPurchace or OnFailedPurchace,
 * archive outcomes to OnSuccessArchive or OnFailedArchive, and transport errors from either to
 * OnRequestError. Requests resolve asynchronously and events without listeners are skipped, so
 * subscribers must attach before calling.
 */
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;

namespace RalsaVel.Modules.CheckingPurchase
{
	public class CheckPurchase : MonoBehaviour
	{
		public static CheckPurchase instance = null;

		/// <summary>
		/// Hold the arguments of the last Check; the coroutine works from its own parameters, not
		/// these fields.
		/// </summary>
		private string productId = string.Empty;
		private string token = string.Empty;

		/// <summary>
		/// The third argument carries a short message or, for OnRequestError, the transport error
		/// text.
		/// </summary>
		public delegate void CallBackPurchase (string product, string token, string log);

		public event CallBackPurchase OnSuccessPurchace;
		public event CallBackPurchase OnFailedPurchace;
		public event CallBackPurchase OnRequestError;

		public event CallBackPurchase OnSuccessArchive;
		public event CallBackPurchase OnFailedArchive;


		#region LifeCicle

		void Awake ()
		{
			if (instance == null) 
			{
				instance = this;
			
				DontDestroyOnLoad (this.gameObject);
			}
			else if (instance != null)
				GameObject.DestroyImmediate (this.gameObject);
		}

		#endregion


		#region Public api

		public void Check (string productId, string token) 
		{
			this.productId = productId;
			this.token = token;

			// Each call starts its own coroutine with its own arguments, so several checks can be
			// in flight at once.
			StartCoroutine (WaitServerAnswer (true, productId, token));
		}

		public void ArhivePurchase (string productId, string token) 
		{
			StartCoroutine (WaitServerAnswer (false, productId, token));
		}

		#endregion

		private IEnumerator WaitServerAnswer(bool isCheck, string productId, string token)
		{
			string url = isCheck ? Settings.instance.checkUrl : Settings.instance.archiveUrl;
			// string.Format puts the product id in {0} and the token in {1} of the Settings
			// template.
			WWW www = new WWW(string.Format (url, productId, token));
			Debug.Log (www.url);
			yield return www;

			// A null error only means the transfer succeeded; the outcome comes from the status
			// field in the body.
			if (www.error == null) {
				Debug.Log ("isCheck: " + isCheck + "-" + www.text);
				var json = www.text;
				
				var result = ParcingStatusCode(json);

				CallBackWithStatus (isCheck, productId, token, result);

			} else if (OnRequestError != null) {
				OnRequestError (productId, token, www.error);
			} 
		}

		private string ParcingStatusCode (string json)
		{
			var jsonNode = SimpleJSON.JSON.Parse (json);
			// The key comes from Settings.keyStatus, so a reply like {"status":"200"} yields the
			// string "200".
			var statusCode = jsonNode [Settings.instance.keyStatus].Value;

			return statusCode;
		}

		private void CallBackWithStatus(bool isCheck, string productId, string token, string code)
		{
			
			Debug.Log (code);

			// A status matching none of the Settings constants raises no event at all.
			switch (code) {
			// 400 is the only failure also reported for archive requests; 500, 406, 410 and 402 on
			// an archive raise nothing.
			case Settings.statusWrongParametrs:
				if (isCheck) {
					if (OnFailedPurchace != null)
						OnFailedPurchace (productId, token, "Programming Bug");
				} else {
					if (OnFailedArchive != null)
						OnFailedArchive (productId, token, "Archive will be used");
				}
				break;
			case Settings.statusInternalError:
				if (isCheck) {
					if (OnFailedPurchace != null)
						OnFailedPurchace (productId, token, "Internal Server Error");
				}
				break;
			case Settings.statusTokenWrong:
				if (isCheck) {
					if (OnFailedPurchace != null)
						OnFailedPurchace (productId, token, "Сheat");
				}
				break;
			case Settings.statusTokenExpired:
				if (isCheck) {
					if (OnFailedPurchace != null)
						OnFailedPurchace (productId, token, "Token will be expired");
				}
				break;
			case Settings.statusPurchaseRefound:
				if (isCheck) {
					if (OnFailedPurchace != null)
						OnFailedPurchace (productId, token, "Purchase will be refound");
				}
				break;
			case Settings.statusSuccess:
				if (isCheck) {
					if (OnSuccessPurchace != null)
						OnSuccessPurchace (productId, token, "SuccessPurchase");
				} else {
					if (OnSuccessArchive != null)
						OnSuccessArchive (productId, token, "SuccessArchive");
				}
				break;
			}
		}
	}
}

namespace SimpleJSON
{
	public static class JSON 
	{
		/// <summary>
		/// Thin entry point that forwards to JSONNode.Parse, so callers can write
		/// SimpleJSON.JSON.Parse.
		/// </summary>
		public static JSONNode Parse(string aJSON)
		{
			return JSONNode.Parse(aJSON);
		}
	}
}
