/*
 * Draws the player's health, hunger and thirst and the crafting counters, and reports button
 * presses back to the presenter. Each restore button and its locked marker form a small state. A
 * Locked call hides the button and shows the marker. An active call keeps the button hidden while
 * the marker is up. Only an inactive call clears the marker.
 */
using System;
using Acme.Gui.Abstractions;
using Survival.Models;
using Survival.Widgets.Enums;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The status bar: health, hunger and thirst bars with their numbers, the restore buttons of
	/// hunger and thirst (shown, or locked after a failed video until no restore is offered), the
	/// player's name, dublons and the free crafting processes with their buttons.
	/// </summary>
	public class UIHudStatusBar : AbstractPanel
	{
		[SerializeField] private GameObject _healthPanel;
		[SerializeField] private Slider _health;
		[SerializeField] private Slider _hunger;
		[SerializeField] private Slider _thirst;
		[SerializeField] private Text _healthText;
		[SerializeField] private Text _hungerText;
		[SerializeField] private Text _thirstText;
		[SerializeField] private UISimpleButton _hungerRestore;
		[SerializeField] private UISimpleButton _thirstRestore;
		[SerializeField] private GameObject _hungerLocked;
		[SerializeField] private GameObject _thirstLocked;
		[SerializeField] private Text _name;
		[SerializeField] private Text _dublons;
		[SerializeField] private Text _processes;
		[SerializeField] private UISimpleButton _processesButton;
		[SerializeField] private UISimpleButton _bankButton;

		public void Listen(Action<RestoringType, UISimpleButton> onRestore)
		{
			// The pressed button is passed back with its type, so the handler can act on that very
			// button.
			_hungerRestore.Listen(() => onRestore(RestoringType.Hunger, _hungerRestore));
			_thirstRestore.Listen(() => onRestore(RestoringType.Thirst, _thirstRestore));
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_hungerRestore.Unlisten();
			_thirstRestore.Unlisten();
		}

		public void ListenButtonProcesses(Action onProcesses, Action onBank)
		{
			_processesButton.Listen(onProcesses);
			_bankButton.Listen(onBank);
		}

		public void Refresh(PlayerStatus status)
		{
			// Refresh covers the three bars only; name, dublons and processes have their own
			// setters.
			Show(_health, _healthText, status.Health);
			Show(_hunger, _hungerText, status.Hunger);
			Show(_thirst, _thirstText, status.Thirst);
		}

		public void HungerRestoringActive(bool active)
		{
			// Example: after HungerRestoringLocked, HungerRestoringActive(true) keeps the button
			// hidden; HungerRestoringActive(false) clears the lock, so the next true shows it
			// again.
			_hungerRestore.gameObject.SetActive(active && !_hungerLocked.activeSelf);
			if (!active)
				_hungerLocked.SetActive(false);
		}

		public void ThirstRestoringActive(bool active)
		{
			_thirstRestore.gameObject.SetActive(active && !_thirstLocked.activeSelf);
			if (!active)
				_thirstLocked.SetActive(false);
		}

		public void HungerRestoringLocked()
		{
			_hungerRestore.gameObject.SetActive(false);
			_hungerLocked.SetActive(true);
		}

		public void ThirstRestoringLocked()
		{
			_thirstRestore.gameObject.SetActive(false);
			_thirstLocked.SetActive(true);
		}

		public void ShowHealthPanel(bool show)
		{
			_healthPanel.SetActive(show);
		}

		public void SetPlayerName(string name)
		{
			_name.text = name;
		}

		public void SetDublons(int count)
		{
			_dublons.text = count.ToString();
		}

		public void SetProcesses(int free, int max)
		{
			// Shows free over max, so 2 free of 3 reads "2/3".
			_processes.text = free + "/" + max;
		}

		private static void Show(Slider bar, Text text, Status status)
		{
			// The bar takes the normalized value, the text the raw Value.
			bar.value = status.Normalized();
			text.text = status.Value.ToString();
		}
	}
}
