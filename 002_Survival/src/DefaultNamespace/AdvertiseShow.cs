/*
 * Wraps the ad controller behind one service for interstitials, rewarded video and banners, gated
 * by a persisted disable flag. Zenject calls Initialize after construction, and it reads the flag
 * from the data service. DisableAdvertise sets and saves the flag; after that, interstitials are
 * skipped and ShowBanner hides the banner instead of showing it. Interstitials return silently
 * when they can't run, while video requests raise an alert popup for no connection or no video.
 * Successful impressions go to analytics with the placement string. The constructor subscribes to
 * the test switch and pause signals, so values fired before construction are not seen.
 */
using System;
using System.Collections.Generic;
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Advertising;
using Advertising.Enums;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace DefaultNamespace
{
	public class AdvertiseShow : IInitializable
	{
		#region Transitions

		/// <summary>
		/// Holds the popup opener bound through the windows controller; its string argument is the
		/// alert key, such as NoInternet or NoVideo.
		/// </summary>
		public class Transitions
		{
			public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;

			public Transitions(WindowsController windows)
			{
				Alert = windows.Window<AlertAttentionPopupManager, string>();
			}
			
		}

		#endregion
		
		private readonly AdvertiseSplash _splash;
		private readonly AdvertiseManager _advertise;
		private readonly AnalyticsManager _analyticsManager;
		private readonly Transitions _transitions;
		private readonly TestAdvSwitch _advSwitch;
		private readonly IDataService _dataService;
		private readonly Pause _pause;
		
		private readonly AudioMixer _audioMixer;

		/// <summary>
		/// Each ShowVideo call overwrites this callback and _placeShowVideo, so OnComplete always
		/// reports to the most recent caller and place.
		/// </summary>
		private Action<Result> _videoShowResult;
		private string _placeShowVideo;
		private bool _isAdvEnable;
		/// <summary>
		/// Data service key for the persisted disable flag, written by DisableAdvertise and read by
		/// LoadDisabledAdvetise.
		/// </summary>
		private const string ADV_SAVE_KEY = "advertise.disable";

		private bool _advDisabled;
		private float _previousVolume;
		private bool _needRemovePause;

		public AdvertiseShow(AdvertiseSplash splash, AdvertiseManager advertise, AnalyticsManager analyticsManager, Transitions transition, TestAdvSwitch advSwitch, IDataService dataService, Pause pause, AudioMixer audioMixer)
		{
			_splash = splash;
			_advertise = advertise;
			_analyticsManager = analyticsManager;
			_transitions = transition;
			_advSwitch = advSwitch;
			_dataService = dataService;
			_audioMixer = audioMixer;
			_pause = pause;

			_advSwitch.Listen(AdvSwitch);
			_pause.Listen(OnPause);
			
		}
		
		public void ShowInterstitial(string place)
		{
			// After DisableAdvertise, interstitials are skipped without notice, because this
			// method takes no completion callback.
			if (_advDisabled)
			{
				return;
			}
			
			// Not ready or offline also returns before the splash is shown, so the splash is never
			// raised when no ad starts.
			if (!_advertise.Controller.Interstitial().IsReady() || NoInternet())
			{
				return;
			}

			// The splash may be null; when present it covers the screen until the show callback
			// hides it.
			if (_splash != null)
			{
				_splash.Show();
			}
			
			SetPauseForIOS(true);
			
			_advertise.Controller.Interstitial().Show(result =>
			{
				SetPauseForIOS(false);
				
				Debug.Log("Interstitial show result=" + result);

				if (_splash != null)
				{
					_splash.Hide();
				}
				
				// Only Success counts as an impression; other results just hide the splash.
				if (result == Result.Success)
				{
					_analyticsManager.Event("ad.impression.interstitial", new Dictionary<string, object>() {{"ad_place", place}});
				}
			});
		}

		public void ShowVideo(string place, Action<Result> onComplete)
		{
			Debug.Log("реклама включена= "+_isAdvEnable);
			// Video ignores _advDisabled, so rewarded video stays available after
			// DisableAdvertise; an offline request shows the NoInternet alert and never calls
			// onComplete.
			if (NoInternet())
			{
				_transitions.Alert.Fire("NoInternet");

				return;
			}

			_videoShowResult = onComplete;
			_placeShowVideo = place;

			SetPauseForIOS(true);
			// Readiness is not checked here; callers can ask IsVideoReady first, and a NoAdvertise
			// result turns into the NoVideo alert in OnComplete.
			_advertise.Controller.Video().Show(OnComplete);
		}

		/// <summary>
		/// Maps the video result to an analytics event or an alert, then passes the same result on
		/// to the stored callback; results other than the three handled cases only reach the
		/// callback.
		/// </summary>
		private void OnComplete(Result result)
		{
			SetPauseForIOS(false);
			
			switch (result)
			{
				case Result.Success:
					_analyticsManager.Event("ad.impression.vast", new Dictionary<string, object>() { { "ad_place", _placeShowVideo } });
					break;
				case Result.NoInternet:
					_transitions.Alert.Fire("NoInternet");
					break;
				case Result.NoAdvertise:
					Debug.Log("result=" + result);
					_transitions.Alert.Fire("NoVideo");
					break;
			}
			
			// A null callback is allowed, since ShowVideo accepts null for onComplete.
			if (_videoShowResult == null)
			{
				return;
			}

			_videoShowResult(result);
		}

		/// <summary>
		/// The BannerPlace value is cast to int and passed as the controller's placement id; when
		/// ads are disabled, any banner already showing is hidden.
		/// </summary>
		public void ShowBanner(BannerPlace place)
		{
			if (_advDisabled)
			{
				HideBanner();

				return;
			}

			_advertise.Controller.Banner().Show(BannerPosition.HorizontalTopCenter, (int)place);
		}

		public void HideBanner()
		{
			_advertise.Controller.Banner().Hide();
		}

		public bool IsVideoReady()
		{
			return _advertise.Controller.Video().IsReady();
		}

		/// <summary>
		/// Reachability only reports whether a network route exists, not whether a server actually
		/// answers.
		/// </summary>
		public bool NoInternet()
		{
			return Application.internetReachability == NetworkReachability.NotReachable;
		}

		public void Initialize()
		{
			LoadDisabledAdvetise();
		}

		public void DisableAdvertise()
		{
			_advDisabled = true;

			_dataService.SetBool(ADV_SAVE_KEY, _advDisabled);
		}

		/// <summary>
		/// Defaults to ads enabled when the key was never stored, so a fresh install shows ads.
		/// </summary>
		private void LoadDisabledAdvetise()
		{
			_advDisabled = false;

			if (!_dataService.Has(ADV_SAVE_KEY))
			{
				return;
			}

			_advDisabled = _dataService.GetBool(ADV_SAVE_KEY);
		}

		private bool _currentPause = true;
		private void OnPause(bool current)
		{
			_currentPause = current;
		}
		private void SetPauseForIOS(bool pause)
		{
		}

		/// <summary>
		/// Writes the exposed mixer parameter named Volume, which GetVolume reads back.
		/// </summary>
		public void SetVolume(float value)
		{
			_audioMixer.SetFloat("Volume", value);
		}

		public float GetVolume()
		{
			_audioMixer.GetFloat("Volume", out float value);
			return value;
		}

		/// <summary>
		/// Records the test switch state; in this class it is read only by the log line in
		/// ShowVideo.
		/// </summary>
		private void AdvSwitch(bool isAdvEnable)
		{
			_isAdvEnable = isAdvEnable;
		}
	}
}
