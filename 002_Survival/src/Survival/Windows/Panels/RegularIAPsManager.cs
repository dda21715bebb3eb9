/*
 * Bank panel that lists goods whose Uid contains "nuclear_coins" next to the IAP items, buys them
 * through the market controller and offers rewarded videos. Video charges refill over a day, at
 * most 3 at a time. Step saves the charge timer and the current ticks every frame. Attach reloads
 * them and adds the time spent away, so charges also refill while the panel is closed. A purchase
 * completion credits coins, turns off ads, saves and shows a popup, at most once per Listen.
 */
namespace Survival.Windows.Panels
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Acme.Cloud.DataService.Interfaces;
	using Acme.Market;
	using Advertising.Enums;
	using DefaultNamespace;
	using Dublons.Signals;
	using Save.Models;
	using Spreadsheets.Stepables;
	using Survival.Controllers;
	using Survival.Interfaces;
	using Survival.Models;
	using Survival.Signals;
	using Survival.Views.UIView;
	using Survival.Widgets;
	using UnityEngine;

	public class RegularIAPsManager : IBank, IStepable
	{
		private const string VIDEO_TIMER_KEY = "iaps.video.timer";
		private const string EXIT_MANAGER_KEY = "iaps.manager.exit";

		/// <summary>
		/// One day in seconds; with 3 charges, each charge takes 28,800 seconds to refill.
		/// </summary>
		private const int VIDEO_TIME_FULL_RESTORE = 86400; 
		private const int VIDEO_MAX_SHOW = 3;
		
		
		public string Uid => "RegularIAPs";

		private readonly List<Goods> _recipes;

		private readonly List<IAPItem> _iaps;

		private readonly UIRegularIAPsPanel _view;

		private readonly GoodsList _goods;

		private readonly MarketController _marketController;

		private readonly PlayerManager _player;
		private readonly IDataService _dataService;
		
		private readonly DefaultNamespace.AdvertiseShow _advertise;
		private readonly Transitions _transitions;
		private readonly DublonSignals _dublonSignals;

		private bool _isOpen;

		private int _videoCharges;
		/// <summary>
		/// Refill timer in seconds, capped at 86,400.
		/// </summary>
		private float _timer;

		public RegularIAPsManager(UIRegularIAPsPanel view, GoodsList goods, IAPsDataBase iaps,
			MarketController marketController, DefaultNamespace.AdvertiseShow advertise, PlayerManager player,
			Dublons.Signals.DublonSignals dublonSignals, IDataService dataService, Transitions transitions)
		{
			_view = view;
			_goods = goods;
			_marketController = marketController;
			_advertise = advertise;
			_player = player;
			_transitions = transitions;
			_dublonSignals = dublonSignals;
			_dataService = dataService;
			_recipes = goods.All.ToList().FindAll(x => x.Uid.Contains("nuclear_coins"));
			_iaps = iaps.GetAll().ToList();
		}

		public void Attach(Transform parent)
		{
			// The timer is restored before the view is attached and filled.
			OnOpen();
			
			_view.Attach(parent);
			_view.SetRecipes(_recipes,_iaps);
			
		}

		public void Detach()
		{
			_view.Detach();
		}

		public void Listen()
		{
			// Rearms OnBuyComplete so that one completion per Listen is credited.
			_isOpen = false;
			_view.Listen(OnBuy,OnVideo);
		}

		public void Unlisten()
		{
			_view.Unlisten();
		}
		
	
		private void OnVideo()
		{
			_advertise.ShowVideo("bank", OnComplete);
		}

		private void  OnComplete(Result advertiseResult)
		{
			if (advertiseResult != Result.LoadCompletion)
				return;
		
			// Spending a video takes one charge's worth of time: 60,000 becomes 31,200, and the
			// charge count drops from 2 to 1.
			_timer -= VIDEO_TIME_FULL_RESTORE / VIDEO_MAX_SHOW;
			// The reward is the first Reward amount of the goods whose Uid contains "coins_video".
			var item = _goods.All.ToList().Find(x => x.Uid.Contains("coins_video"));
			_dublonSignals.DublonAdd.Fire(item.Reward[0].Amount);
			_player.Save();
			_transitions.PurchaseDone.Fire(item);

		}

		private void OnBuy(Goods obj)
		{
			_marketController.Buy(obj, OnBuyComplete);
		}

		private void OnBuyComplete(Goods obj)
		{
			// Later completions are ignored until Listen runs again. Only rewards whose product
			// Uid is exactly "nuclear_coins" add coins, and each one also turns off ads.
			if (!_isOpen)
			{
				foreach (var valuable in obj.Reward)
				{
					if (valuable.Product.Uid.Equals("nuclear_coins"))
					{
						_dublonSignals.DublonAdd.Fire(valuable.Amount);
						_advertise.DisableAdvertise();
					}
						
				}

				_player.Save();
				_transitions.PurchaseDone.Fire(obj);
				_isOpen = true;
			}
		}

		public bool IsPaused => !_view.gameObject.activeInHierarchy;

		public void Step()
		{
			_timer += Time.deltaTime;
			if (_timer > VIDEO_TIME_FULL_RESTORE)
				_timer = VIDEO_TIME_FULL_RESTORE;
			// Full charges are floor(timer / 86,400 × 3); for example, 50,000 gives 1.736, which
			// is 1.
			_videoCharges = (int) ((_timer / VIDEO_TIME_FULL_RESTORE) * VIDEO_MAX_SHOW);
			_view.VideoCell.SwitchTimer(_videoCharges);
			_view.VideoCell.Activate(_videoCharges > 0);
			// Time to the next charge: with 1 charge and a timer of 50,000, 2×86,400/3 = 57,600
			// minus 50,000 gives 7,600 seconds, shown as 02:06:40.
			var secondsToNextCharge = (_videoCharges+1) * VIDEO_TIME_FULL_RESTORE / VIDEO_MAX_SHOW -_timer;
			var timeSpan = TimeSpan.FromSeconds((int)secondsToNextCharge);
			_view.VideoCell.SetTime(timeSpan.ToString());
			_dataService.SetFloat(VIDEO_TIMER_KEY, _timer);
			// The local exit time is written every frame so OnOpen can credit the time since the
			// last Step.
			_dataService.SetLong(EXIT_MANAGER_KEY, DateTime.Now.Ticks);
		}

		private void OnOpen()
		{
			_timer = _dataService.GetFloat(VIDEO_TIMER_KEY);
			var exitTicks = _dataService.GetLong(EXIT_MANAGER_KEY);
			// Ticks are 100 nanoseconds, so the long division gives whole seconds away; 2 hours
			// adds 7,200.
			_timer += (DateTime.Now.Ticks - exitTicks) / 10000000;
			if (_timer > VIDEO_TIME_FULL_RESTORE)
				_timer = VIDEO_TIME_FULL_RESTORE;
			_videoCharges = (int) ((_timer / VIDEO_TIME_FULL_RESTORE) * VIDEO_MAX_SHOW);
			
		}
		
		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<PurchaseDonePopupManager, Goods> PurchaseDone;
			
			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				PurchaseDone = window.Window<PurchaseDonePopupManager, Goods>();
			}
		}
	}
}
