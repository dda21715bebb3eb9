/*
 * Receives native ad state strings on a hidden game object that survives scene loads, logs each
 * string and passes it to the video or interstitial callback if one is set.
 */
using System;
using UnityEngine;

namespace Advertising.AdSDK
{
	public class AdSDKListener : MonoBehaviour
	{
		private static AdSDKListener _instanceSdk;
		/// <summary>
		/// Each field holds one callback. Providers assign it rather than add to it, so a later
		/// provider replaces the earlier one.
		/// </summary>
		public Action<string> OnInterstitalStateChange;
		public Action<string> OnVideoStateChange;

		/// <summary>
		/// The first instance becomes the singleton and persists across scenes; any later instance
		/// destroys its own game object.
		/// </summary>
		public void Awake()
		{
			if (_instanceSdk == null)
			{
				_instanceSdk = this;
				gameObject.name = "ADSDK";
				gameObject.hideFlags = HideFlags.HideInHierarchy;
				DontDestroyOnLoad(gameObject);
			}
			else
			{
				Destroy(gameObject);
			}
		}

		public void VIDEO(string state)
		{
			Debug.Log("AdSDK\nVideo: " + state);
			if (OnVideoStateChange == null)
			{
				return;
			}

			OnVideoStateChange(state);
		}

		public void INTERSTITIAL(string state)
		{
			Debug.Log("AdSDK\nInterstitial: " + state);
			if (OnInterstitalStateChange == null)
			{
				return;
			}

			OnInterstitalStateChange(state);
		}
	}
}
