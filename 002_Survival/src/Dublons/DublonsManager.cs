using System;
using Dublons.Signals;
using LoadLevelManager.Signals;
using Survival.Controllers;
using Survival.Windows;
using Zenject;

namespace Dublons
{
	/// <summary>
	/// Holds the player's coin balance and applies the add, subtract and delayed-subtract signals
	/// to it, saving after every change.
	/// </summary>
	public class DublonsManager : IInitializable
	{
		private readonly DublonSignals _signals;
		private readonly UnloadLevel   _unloadLevel;

		private readonly PlayerManager _playerManager;
		private readonly Transitions _transitions;

		private Save.Models.PlayerJson _player;

		public DublonsManager(DublonSignals signals, Transitions transitions, PlayerManager playerManager, UnloadLevel unloadLevel)
		{
			_signals = signals;
			_unloadLevel = unloadLevel;
			_transitions = transitions;
			_playerManager = playerManager;

			// Listeners are attached in the constructor, so they exist before Initialize loads the
			// player; a signal fired earlier would find a null player.
			_signals.DublonAdd.Listen(OnAddDublons);
			signals.DublonSubtract.Listen(OnSubtractDublons);
			signals.DublonDelayedSubtract.Listen(OnDelayedSubstractDublons);

			_unloadLevel.Listen(OnUnloadLevel);
		}

		public void Initialize()
		{
			_player = _playerManager.GetPlayerJson();
		}
		
		/// <summary>
		/// Detaches every listener, including this one, so a later level gets no calls from a stale
		/// manager.
		/// </summary>
		private void OnUnloadLevel()
		{
			_signals.DublonAdd.Unlisten(OnAddDublons);
			_signals.DublonSubtract.Unlisten(OnSubtractDublons);
			_signals.DublonDelayedSubtract.Unlisten(OnDelayedSubstractDublons);

			_unloadLevel.Unlisten(OnUnloadLevel);
		}

		/// <summary>
		/// The value is a cost and is subtracted: balance 30 with value 50 gives -20, which is short.
		/// </summary>
		private void OnSubtractDublons(int value, Action onEnough, Action onNotEnough)
		{
			var count = _player.Dublon - value;
			if (count < 0) {
				_transitions.YesNoPopup.Fire(new System.Collections.Generic.KeyValuePair<string, System.Action[]>("NotEnoughDublons", new Action[] {OpenBank}));
				if (onNotEnough != null) {
					onNotEnough();
				}
			} else {
				// onEnough runs before the balance changes and, unlike onNotEnough, is not
				// null-checked.
				onEnough();
				_player.Dublon = count;
				_playerManager.SaveData();
			}
		}
		
		/// <summary>
		/// Same sign rule as OnSubtractDublons: Buy(50) on a balance of 30 fails and offers the
		/// bank.
		/// </summary>
		public bool Buy(int value)
		{
			var count = _player.Dublon - value;
			if (count < 0) {
				_transitions.YesNoPopup.Fire(new System.Collections.Generic.KeyValuePair<string, System.Action[]>("NotEnoughDublons", new Action[] {OpenBank}));
				return false;
			}

			_player.Dublon = count;
			_playerManager.SaveData();
			return true;
		}
		
		public int GetDublons()
		{
			return _player.Dublon;
		}
		
		/// <summary>
		/// As on the other paths the value is subtracted, so a cost is positive. Balance 30 with
		/// value 50 gives -20.
		/// </summary>
		private void OnDelayedSubstractDublons(int value, Action<Action> onEnough, Action onYes)
		{
			var count = _player.Dublon- value;
			if (count < 0) {
				_transitions.YesNoPopup.Fire(new System.Collections.Generic.KeyValuePair<string, System.Action[]>("NotEnoughDublons", new Action[] {OpenBank}));
				return;
			}

			// The balance is not charged yet. onEnough gets a callback, and only when it is
			// invoked does onYes run and the value get subtracted from the balance then and saved.
			onEnough(() => {
				onYes();
				_player.Dublon = _player.Dublon - value;
				_playerManager.SaveData();
			});
		}

		private void OnAddDublons(int value) {
			_player.Dublon = _player.Dublon + value;
			_playerManager.SaveData();
		}
		
		private void OpenBank()
		{
			_transitions.Bank.Fire("aaa");
		}

		public class Transitions
		{
			public readonly Acme.Gui.Signals.OpenSignal<YesNoPopupManager, System.Collections.Generic.KeyValuePair<string, Action[]>> YesNoPopup;
			public readonly Acme.Gui.Signals.OpenSignal<BankManager, string> Bank;

			public Transitions(Acme.Gui.Controllers.WindowsController window)
			{
				YesNoPopup = window.Window<YesNoPopupManager, System.Collections.Generic.KeyValuePair<string, Action[]>>();
				Bank = window.Window<BankManager, string>();
			}
		}
	}
}
