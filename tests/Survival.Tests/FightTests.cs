using System.Linq;
using Dublons;
using Survival.Views.UIView;
using Survival.Windows;
using UnityEngine;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class FightTests
	{
		/// <summary>
		/// From GameOver the bank opens from the respawn window's button and from "Yes" on the
		/// not-enough-coins popup; closing it returns to the respawn window.
		/// </summary>
		[Fact]
		public void TheBankOpensFromGameOverBothWaysAndClosesBackToTheRespawnWindow()
		{
			using (var game = new GameScene())
			{
				game.Frames(1);
				var respawn = GameOverTests.Respawn(game, GameOverTests.Die(game));
				Tap(respawn, "_bank");
				game.Frames(1);
				var bank = Object.FindObjectOfType<UIBankView>();
				Assert.True(bank.gameObject.activeInHierarchy);
				Tap(bank, "_close");
				game.Frames(40);
				Assert.False(bank.gameObject.activeInHierarchy);
				Assert.True(respawn.gameObject.activeInHierarchy);

				Assert.True(game.Container.Resolve<DublonsManager>().Buy(90));
				Tap(respawn, "_respawnByDublon");
				game.Frames(1);
				Tap(Object.FindObjectsOfType<YesNoPopup>().Single(), "_yes");
				game.Frames(1);
				Assert.True(bank.gameObject.activeInHierarchy);
				Tap(bank, "_close");
				game.Frames(1);
				Assert.False(bank.gameObject.activeInHierarchy);
				Assert.True(respawn.gameObject.activeInHierarchy);
			}
		}
	}
}
