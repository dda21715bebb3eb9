/*
 * Drives the fishing-bobber HUD element: it wraps a UIFishingBobber view, starts the view's
 * animation when fishing begins and passes the view's click and catch results on to two public
 * callbacks. A player whose fish-caught statistic is below two gets the first-time animation until
 * one click succeeds. A swimming signal with true stops the bobber. Listen subscribes to the view
 * and the swimming signal, and Unlisten deactivates and removes both.
 */
using Acme.Gui.Interfaces;
using Save.Models;
using Statistics;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
	using Activities;

	public class HudFishingBobber : IHud
	{
		private readonly UIFishingBobber _view;
		private readonly Signals.Swimming       _onSwimming;
		private readonly Fishing        _fishing;
		private bool                    _isFishing;
		/// <summary>
		/// Set in the constructor when the fish-caught statistic is below 2 (so 0 or 1). OnClick
		/// clears it only on a true result, so the first-fishing animation plays again on every
		/// round until one click succeeds.
		/// </summary>
		private bool                    _firstFishing;
		private PlayerJson              _playerJson;

		/// <summary>
		/// Both callbacks start as empty lambdas, so Invoke never meets null unless a caller
		/// assigns null.
		/// </summary>
		public System.Action<bool> OnClickAction = (a) => { };
		public System.Action<bool> OnCatchAction = (a) => { };

		public HudFishingBobber(UIFishingBobber view,
			Signals.Swimming onSwimming, StatisticsManager statisticsManager)
		{
			_view = view;
			_onSwimming = onSwimming;
			if ((int)statisticsManager.Get("player.fishCaught") < 2) {
				_firstFishing = true;
			}
		}

		public string Uid {
			get {
				return "FishingBobber";
			}
		}

		public void Attach(UnityEngine.Transform parent)
		{
			_view.Attach(parent);
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{
			_view.Listen(OnClick, OnCatch);
			_onSwimming.Listen(OnSwimming);
		}

		private void OnSwimming(bool isSwim)
		{
			if (isSwim) {
				Deactivate();
			}
		}

		public void Deactivate()
		{
			_isFishing = false;
			_view.Deactivate();
		}

		public void OnFishing()
		{
			// Repeated OnFishing calls during a round do not restart the animation. OnClick or
			// Deactivate ends the round.
			if (!_isFishing) {
				_isFishing = true;

				if (!_firstFishing) {
					_view.Activate();
					_view.StartAnimate();
				}
				else {
					_view.Activate();
					_view.FirstFishingAnimate();
				}
			}
		}

		public void Act()
		{
			_view.OnClick();
		}
		private void OnClick(bool result)
		{
			// Any click result ends the round, so the next OnFishing can start the animation
			// again.
			_isFishing = false;
			OnClickAction.Invoke(result);
			if (result && _firstFishing) {
				_firstFishing = false;
			}
		}

		private void OnCatch(bool isBiting)
		{
			OnCatchAction.Invoke(isBiting);
		}

		public void Unlisten()
		{
			Deactivate();
			_view.Unlisten();
			// A ZenjectException from unsubscribing is caught and ignored. The view has already
			// been deactivated and unsubscribed above.
			try
			{
				_onSwimming.Unlisten(OnSwimming);
			} catch(ZenjectException)
			{
				return;
			}
		}
	}
}
