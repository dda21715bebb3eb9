using System.Linq;
using Construct;
using Construct.Model;
using Containers;
using Containers.Controllers;
using DefaultNamespace.Markers;
using Survival.Controllers;
using Survival.Models;
using Survival.Views.Panels;
using Survival.Widgets;
using Things.Models;
using UnityEngine;
using Xunit;
using static Survival.Tests.GameScene;

namespace Survival.Tests
{
	public class SaveTests
	{
		/// <summary>A floor piece with a campfire on it.</summary>
		private static void BuildCampfire(GameScene game)
		{
			var builder = game.Container.Resolve<Builder>();
			var constructions = game.Container.Resolve<Constructions>();
			builder.Create(constructions.Find("ThatchFoundation"), Air.Ground, new Vector3(1f, 0f, 0f), Quaternion.identity);
			builder.Create(constructions.Find("Campfire"), Air.Center, new Vector3(1f, 0f, 0f), Quaternion.identity);
			game.Frames(1);
		}

		/// <summary>The campfire's marker opens its panel.</summary>
		private static UIManufacturePanel OpenCampfire(GameScene game)
		{
			game.Frames(1);
			game.Container.Resolve<HudMarkerManager>().Markers.Single(m => m.SupportUid == "Campfire1").OnClick();
			game.Frames(1);
			return game.Container.Resolve<UIManufacturePanel>();
		}

		/// <summary>The recipe is picked and the fish dragged from the backpack onto the input; the cook starts.</summary>
		private static StationInstance Cook(GameScene game, UIManufacturePanel panel, int fish)
		{
			panel.transform.Find("_recipesWindow").GetComponentInChildren<UIRecipeSlot>().OnPointerClick(null);
			StationInstance station = game.Container.Resolve<StationManager>().Current;
			IStorage backpack = game.Container.ResolveId<IStorage>("backpack");
			var index = System.Array.FindIndex(backpack.Cells, c => c.IsEmpty());
			game.Container.Resolve<ContainersFactory>().Cell(backpack).Put(index, new ThingType("FishFresh"), fish);
			var selection = game.Container.Resolve<SelectionManager>();
			selection.OnClick(index, backpack);
			selection.OnDrag(0, station.StorageInput);
			ASecond();
			return station;
		}

		/// <summary>A second and a half passes, then a frame: the station panel refreshes about once a second.</summary>
		private static void ASecond()
		{
			Engine.Frame(1.5f);
			Engine.Frame();
		}

		[Fact]
		public void ACampfiresCookGoesOnAfterARestart()
		{
			string folder;
			using (var game = new GameScene())
			{
				folder = game.SaveFolder;
				BuildCampfire(game);
				Cook(game, OpenCampfire(game), 1);
				Application.Quit();
				game.Frames(1);
			}
			using (var game = new GameScene(folder))
			{
				UIManufacturePanel panel = OpenCampfire(game);
				StationInstance station = game.Container.Resolve<StationManager>().Current;
				Assert.False(panel.RecipieWindowOpen);
				Assert.Equal("FishFried", station.Manufacture.Recipe.Uid);
				ASecond();
				Tap(panel, "_speedUp");
				ASecond();
				Assert.Equal("FishFried", station.StorageOutput.Cells[0].Thing.Uid.Uid);
				Assert.True(station.StorageInput.Cells[0].IsEmpty());
			}
		}

		[Fact]
		public void AShortCookHoldsItsProcessSlotOnlyWhileItCooks()
		{
			using (var game = new GameScene())
			{
				BuildCampfire(game);
				Cook(game, OpenCampfire(game), 2);
				var processes = game.Container.Resolve<ProcessesManager>();
				Assert.Equal(1, processes.GetCurrent());

				// Two fish of 3 s each (before the tutorial's fifth step).
				Engine.Frame(7f);
				Engine.Frame();
				Assert.Equal(0, processes.GetCurrent());
			}
		}
	}
}
