/*
 * Watches hunger, thirst and health every step. It raises event messages and a LowStatusSignal
 * when a status falls under a configured threshold, and opens the HP alert with a pause when
 * health drops. The constructor subscribes to the consume, swimming and unload signals, and
 * unloading the level removes all three. Initialize builds one Param per configured threshold. A
 * Param's IsHappen flag lets its message fire once until consuming an item lifts the status back
 * above that threshold.
 */
using System;
using Acme.Gui.Interfaces;
using LoadLevelManager.Signals;
using Observer;
using Quests;
using Spreadsheets.Stepables;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Windows.Panels
{
	public class LowStatusManager : IStepable, IInitializable
	{
		private readonly Transitions       _transitions;
		private readonly PlayerStatus      _statusPlayer;
		private readonly Swimming          _onSwimming;
		private readonly PlayerManager     _playerManager;
		private readonly EventParams       _eventParams;
		private readonly EventMessage      _eventMessage;
		private readonly Consume           _onConsume;
		private readonly ObserverManager   _observerManager;
		private readonly UnloadLevel       _unloadLevel;
		private readonly TutorialManager   _tutorialManager;
		private bool       _isSwim;
		private bool       _isShow;
		private Param[]    _params;
		private Observer.Interfaces.IObserver<bool> _isUseActivity;
		private Survival.Signals.ScreenStateChange _screenState;
		[Inject] private readonly LowStatusSignal _lowStatus;

		private bool _isAlreadyOpenAlert;

		public LowStatusManager(
			Transitions transitions,
			PlayerStatus statusPlayer,
			Swimming onSwimming,
			PlayerManager playerManager,
			EventParams eventParams,
			EventMessage eventMessage,
			Consume onConsume,
			ObserverManager observerManager,
			UnloadLevel unloadLevel,
			TutorialManager tutorialManager,
			ScreenStateChange screenState
		)
		{
			_transitions      = transitions;
			_statusPlayer     = statusPlayer;
			_onSwimming       = onSwimming;
			_playerManager    = playerManager;
			_eventParams      = eventParams;
			_eventMessage     = eventMessage;
			_onConsume        = onConsume;
			_observerManager  = observerManager;
			_unloadLevel      = unloadLevel;
			_screenState      = screenState;
			_tutorialManager  = tutorialManager;

			// The Value of this "UseActivity" observer blocks the HP alert in Step while it is
			// true.
			_isUseActivity = _observerManager.GetObserver<bool>("UseActivity");
			_onConsume.Listen(CheckStatusOnConsume);
			_onSwimming.Listen(OnSwim);
			_unloadLevel.Listen(OnUnloadLevel);


        }

        public bool IsPaused { get; private set; }
		
		/// <summary>
		/// The zero checks run before the threshold checks, for hunger and then thirst. The HP
		/// alert is skipped when IsTutorialDone is true, while swimming, or while UseActivity is
		/// true.
		/// </summary>
		public void Step()
		{
			CheckStatusFor0(_statusPlayer.Hunger);
			CheckStatusFor0(_statusPlayer.Thirst);
			CheckStatusForEvents(_statusPlayer.Hunger);
			CheckStatusForEvents(_statusPlayer.Thirst);
			if (_tutorialManager.GetJson().IsTutorialDone ||
			   _isSwim ||
			   _isUseActivity.Value)
			{
				return;
			}
			// CheckStatus raises the status's CurrentAlertStep each time health is at or below
			// CurrentAlertNormilized, then the alert opens and the screen pauses.
			if (CheckStatus(_statusPlayer.Health))
			{
				_transitions.HpAlertManager.Fire();
				_screenState.Fire(ScreenState.Pause);
			}
		}

		private void OnUnloadLevel()
		{
			_onConsume.Unlisten(CheckStatusOnConsume);
			_onSwimming.Unlisten(OnSwim);
			_unloadLevel.Unlisten(OnUnloadLevel);
		}

		private void OnSwim(bool isSwim)
		{
			_isSwim = isSwim;
		}

		/// <summary>
		/// Projects the status after eating: with hunger at 0.2 and an item giving 30, the
		/// projection is 0.5. Each Hunger threshold below 0.5 is reset, and a threshold that had
		/// fired also sends a false LowStatusSignal. A threshold of exactly 0.5 stays set. The zero
		/// message is then finished and _isShow cleared either way.
		/// </summary>
		private void CheckStatusOnConsume(Item item)
		{
			if (item.OnConsume.Hunger > 0)
			{
				foreach (var param in _params)
				{
					if (param.EventParam.Status == "Hunger" &&
					    _statusPlayer.Hunger.Normalized() + (item.OnConsume.Hunger/100f) > param.EventParam.Value)
					{
						if (param.IsHappen)
							_lowStatus.Fire(false, "Hunger");
						param.IsHappen = false;
					}
				}
				_eventMessage.Fire("Hunger0", EventMessageType.Finish);
				_isShow = false;
			}
			if (item.OnConsume.Thirst > 0)
			{
				foreach (var param in _params)
				{
					if (param.EventParam.Status == "Thirst" &&
					    _statusPlayer.Thirst.Normalized() + (item.OnConsume.Thirst / 100f) > param.EventParam.Value)
					{
						if (param.IsHappen)
							_lowStatus.Fire(false, "Thirst");
						param.IsHappen = false;
					}
				}
				_eventMessage.Fire("Thirst0", EventMessageType.Finish);
				_isShow = false;
			}
		}

		private bool CheckStatus(Status status)
		{
			if (status.Normalized() <= status.CurrentAlertNormilized())
			{
				status.CurrentAlertStep++;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Fires at most one new threshold per call, returning at the first match in array order.
		/// With thresholds 0.3 and 0.1 and a value of 0.05, one fires this step and the other next
		/// step. The message key is the status plus the MessageKey.
		/// </summary>
		private void CheckStatusForEvents(Status status)
		{
			if (_params == null)
			{
				return;
			}

			foreach (var param in _params)
			{
				if (status.Uid == param.EventParam.Status &&
				    status.Normalized() <= param.EventParam.Value)
				{
					if (!param.IsHappen)
					{
						_eventMessage.Fire(param.EventParam.Status + param.EventParam.MessageKey, EventMessageType.Timer);
						_lowStatus.Fire(true, status.Uid);
						param.IsHappen = true;
						return;
					}
				}
			}
		}

		/// <summary>
		/// _isShow lets only one zero message show, across both hunger and thirst, until a consume
		/// clears it. A NullReferenceException, such as one from _params being null before
		/// Initialize, is logged instead of being thrown.
		/// </summary>
		private void CheckStatusFor0(Status status)
		{
			if (_isShow)
			{
				return;
			}
			try
			{
				foreach (var param in _params)
				{
					if (status.Uid == param.EventParam.Status && status.Normalized() <= 0 && _eventMessage != null)
					{
						_eventMessage.Fire(param.EventParam.Status + "0", EventMessageType.Start);
						_isShow = true;
						return;
					}
				}
			} catch (NullReferenceException e)
			{
				Debug.LogError("[LowStatusManager.CheckStatusFor0] Null");
				Debug.LogError(e.Message);
			}

		}

		public void Initialize()
		{
			IsPaused = false;
			SetParams();
		}

		/// <summary>
		/// One Param per configured entry, in the same order, each starting with IsHappen false.
		/// </summary>
		private void SetParams()
		{
			_params = new Param[_eventParams.Params.Length];
			for (int i = 0; i < _params.Length; ++i)
			{
				_params[i] = new Param(_eventParams.Params[i]);
			}
		}

		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<HpAlertManager> HpAlertManager;

			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				HpAlertManager = window.Window<HpAlertManager>();
			}
		}

		/// <summary>
		/// Pairs a configured threshold with its mutable fired flag. Uid joins the Status and
		/// Condition strings.
		/// </summary>
		private class Param
		{
			public readonly string Uid;
			public readonly EventParams.EventMessageParam EventParam;
			public bool IsHappen;

			public Param(EventParams.EventMessageParam eventParam)
			{
				EventParam = eventParam;
				Uid = eventParam.Status + eventParam.Condition;
				IsHappen = false;
			}
		}
		
	}
}
