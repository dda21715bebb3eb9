using System.Collections.Generic;
using System.Linq;
using Acme.AbTest;
using DefaultNamespace.Markers;
using Quests;
using Quests.Signals;
using Statistics.Signals;
using Survival.Components;
using Survival.Controllers;
using Survival.Signals;
using Survival.Views.UIPanels;
using Survival.Views.UIView;
using Tutorial;
using UnityEngine;
using Xunit;

namespace Survival.Tests
{
	public class TutorialTests
	{
		/// <summary>
		/// Each box with a marker opened by its marker and all taken; the locked chest (broken open by a
		/// video) first, while the player holds no planks.
		/// </summary>
		private static void LootMarkedBoxes(GameScene game)
		{
			var markers = game.Container.Resolve<HudMarkerManager>();
			foreach (var box in Object.FindObjectsOfType<DropContainerComponent>().OrderBy(b => b.Type != DropContainerManager.Container.ContainerType.StorageClose))
			{
				var marker = markers.Markers.FirstOrDefault(m => m.Uid == box.gameObject.GetInstanceID().ToString());
				if (marker == null)
					continue;
				marker.OnClick();
				var chest = game.Container.Resolve<UIDropContainerClosedPanel>();
				if (chest.gameObject.activeInHierarchy)
				{
					GameScene.Tap(chest, "_onBreak");
					game.Frames(60);
				}
				GameScene.Tap(game.Container.Resolve<UIDropContainerPanel>(), "_onTakeAll");
				game.Frames(1);
			}
		}

		[Fact]
		public void ANewGameRunsTheTutorialToItsEndOnce()
		{
			string folder;
			string next;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				var hints = new List<string>();
				game.Container.Resolve<ShowTextMessage>().Listen((key, onClose) => hints.Add(key));
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				Assert.True(UITutorialView.IsStart);

				// The overlay's steps as the code reports them: "Look" half a second in, "Move" two seconds
				// after the stick is touched, then the hook's cast and pull.
				game.Frames(40);
				game.Container.Resolve<UIHudControlsPanel>().MoveTouchpad.OnPointerDown(null);
				game.Frames(130);
				var steps = game.Container.Resolve<TutorialStepDone>();
				steps.Fire("HookDrop");
				steps.Fire("HookPull");
				Assert.Equal(new[] { "Tutorial.Move", "Tutorial.HookDrop", "Tutorial.HookPull" }, hints);
				Assert.False(UITutorialView.IsStart);

				// Quest by quest: what the tutorial scene stages is picked up, what a step asks to craft is
				// crafted in the crafting window (and built on the raft if it is built), the island's boxes
				// are looted, the other goals are reached.
				var crafts = new Dictionary<string, string>
				{
					{ "Tutorial03", "WoodenSpear" }, { "Tutorial04", "Fishingrod" }, { "Tutorial05", "Campfire" },
					{ "Tutorial07", "RainCatcher" }, { "Tutorial33", "Boat" }
				};
				var places = new Dictionary<string, Vector3>
				{
					{ "Campfire", new Vector3(0f, 0f, 2f) }, { "RainCatcher", new Vector3(2f, 0f, 2f) }, { "Boat", new Vector3(1f, 0f, 3f) }
				};
				var tutorial = game.Container.Resolve<TutorialManager>();
				var quests = game.Container.Resolve<QuestManager>();
				var data = game.Container.Resolve<QuestsDataBase>();
				var picked = new List<string>();
				while (!tutorial.TutorDone() && started.Count < 20)
				{
					game.Frames(250);
					foreach (var pickable in Object.FindObjectsOfType<PickableComponent>().Where(p => p.Uid.StartsWith("Tutorial") && p.gameObject.activeInHierarchy))
					{
						picked.Add(pickable.Uid);
						game.Container.Resolve<DoPickup>().Fire(pickable);
					}
					foreach (var quest in quests.Started.ToArray())
					{
						if (crafts.ContainsKey(quest.Uid))
						{
							var item = crafts[quest.Uid];
							DataJobTests.Craft(game, item);
							if (places.ContainsKey(item))
								DataJobTests.UseFromBelt(game, item, places[item] - Vector3.forward, places[item]);
						}
						else if (quest.Uid == "Tutorial37_FindBoxes")
							LootMarkedBoxes(game);
						else
							foreach (var goal in data.Get(quest.Uid).Goals)
								game.Container.Resolve<StatisticsAdd>().Fire(goal.Key, goal.Count);
					}
				}

				// The A/B test's group 0 plays the boat and island quests before the tutorial's end, group 1 does not.
				var islands = game.Container.Resolve<AbTestManager>().Group == 0;
				var chain = new[] { "Tutorial01", "Tutorial02", "Tutorial03", "Tutorial04", "Tutorial05", "Tutorial06", "Tutorial07" }
					.Concat(islands ? new[] { "Tutorial33", "Tutorial35_NewIsland", "Tutorial36_IslandZombie", "Tutorial37_FindBoxes", "Tutorial38_ReturnToRaft" } : new string[0]);
				Assert.Equal(chain.Concat(new[] { "Tutorial08" }), started);
				Assert.Equal(new[] { "TutorialBox", "TutorialThatch", "TutorialThatch", "TutorialThatch" }, picked);
				Assert.True(tutorial.TutorDone());
				next = islands ? "Tutorial11" : "Tutorial09";
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				game.Frames(250);
				Assert.True(game.Container.Resolve<TutorialManager>().TutorDone());
				Assert.False(UITutorialView.IsStart);
				Assert.Equal(new[] { next }, started);
			}
		}

		[Fact]
		public void AReturningPlayerResumesTheQuestChainWithoutTheOverlay()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				game.Frames(300);
				Assert.Contains(game.Container.Resolve<QuestManager>().Started, q => q.Uid == "Tutorial01");
				Application.Quit();
				game.Frames(1);
			}

			using (var game = new GameScene(folder))
			{
				var started = new List<string>();
				game.Container.Resolve<QuestSignals>().Awake.Listen(started.Add);
				game.Frames(250);
				Assert.False(UITutorialView.IsStart);
				Assert.Equal(new[] { "Tutorial01" }, started);
				Assert.Contains(Object.FindObjectsOfType<PickableComponent>(), p => p.Uid == "TutorialBox" && p.gameObject.activeInHierarchy);
			}
		}
	}
}
