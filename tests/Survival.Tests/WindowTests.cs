/*
 * Stacks a yes/no question over an alert, then checks that tapping yes runs the action handed in
 * with the question, closes only that popup and leaves the alert open.
 */
using System;
using System.Collections.Generic;
using Acme.Gui.Controllers;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class WindowTests
	{
		[Fact]
		public void YesOnAQuestionOverAnAlertClosesItAndRunsItsAction()
		{
			using (var game = new GameScene())
			{
				var windows = game.Container.Resolve<WindowsController>();
				var answers = new List<string>();

				windows.Window<AlertPopupManager, string>().Fire("FullInventory");
				// The payload pairs a text key with the answer actions; only one action is given
				// here, and it is the one yes runs.
				windows.Window<YesNoPopupManager, KeyValuePair<string, Action[]>>()
					.Fire(new KeyValuePair<string, Action[]>("NotEnoughDublons", new Action[] { () => answers.Add("bank") }));
				var popup = game.Container.Resolve<YesNoPopup>();
				Assert.True(popup.gameObject.activeSelf);
				Tap(popup, "_yes");

				Assert.Equal(new[] { "bank" }, answers);
				Assert.False(popup.gameObject.activeSelf);
				Assert.Equal(2, windows.OpenWindows());
				Assert.True(game.Container.Resolve<UIAlertPopup>().gameObject.activeSelf);
			}
		}
	}
}
