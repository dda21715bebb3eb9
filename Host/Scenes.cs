using System.Reflection;
using Acme.Gui;
using Acme.Joys;
using DefaultNamespace.Tutorial;
using Dublons;
using Installers;
using Survival.Components;
using Survival.Controllers;
using Survival.Controllers.Processes.Windows.BuyMore;
using Survival.Controllers.Windows;
using Survival.Components.Tags;
using Survival.Drawers;
using Survival.GameOver;
using Survival.Views;
using Survival.Views.Other;
using Survival.Views.UIView;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using Survival.Widgets.UI.Controll;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Host
{
	/// <summary>
	/// The scene table, as Unity's build settings and scene files hold it: each scene is a SceneContext with
	/// its installers, built when the scene loads. The ProjectContext gets the app-wide installers.
	/// </summary>
	public static class Scenes
	{
		public static void Fill()
		{
			if (ProjectContext.Installers.Count == 0)
				ProjectContext.Installers.Add(go => go.AddComponent<AdvertiseInstaller>());
			Engine.AddScene("Game", 0, () => { Build(); Tutorial(); });
			Engine.AddScene("Map", 1, () => Build().Installers.Add(Engine.SceneObject<MapInstaller>()));
			Engine.AddScene("GameOver", 2, GameOver);
		}

		/// <summary>
		/// A scene with the HUD: its taps on the world go to the world-tap receiver under the HUD, which
		/// starts after the context (its Start finds the HUD's panels).
		/// </summary>
		private static SceneContext Build()
		{
			var hud = Engine.SceneObject<UIHudController>();
			Engine.SceneObject<UIHudInterface>();
			Engine.SceneObject<ExitFromScene>().enabled = false;
			var context = Engine.SceneObject<SceneContext>();
			var survival = Engine.SceneObject<SurvivalInstaller>();
			var prefabs = Engine.Asset<PrefabsInstaller>();
			context.Installers.Add(survival);
			context.Installers.Add(Engine.SceneObject<StatisticInstaller>());
			context.Installers.Add(Engine.SceneObject<DublonsInstaller>());
			context.ScriptableObjectInstallers.Add(prefabs);
			Compose(survival, prefabs);
			Engine.SceneObject<UIGameWorldRaycast>().transform.SetParent(hud.transform, false);
			return context;
		}

		/// <summary>
		/// The Game scene's tutorial staging: the practice box and the thatch group it spawns are prefabs of
		/// pickables (the box, three thatch bundles).
		/// </summary>
		private static void Tutorial()
		{
			var scene = Engine.SceneObject<TutorialScene>();
			SetPrefab(scene, "_tutorialBox", Pickable("TutorialBox"));
			var group = Engine.Prefab<Transform>();
			for (var i = 0; i < 3; i++)
			{
				var thatch = Pickable("TutorialThatch").transform;
				thatch.SetParent(group, false);
				thatch.localPosition = new Vector3(i - 1, 0f, 3f);
			}
			SetPrefab(scene, "_tutorialThachGroup", group.gameObject);
		}

		private static GameObject Pickable(string uid)
		{
			var pickable = Engine.Prefab<PickableComponent>();
			pickable.Uid = uid;
			pickable.gameObject.tag = "Item";
			pickable.gameObject.layer = LayerMask.NameToLayer("Item");
			pickable.gameObject.AddComponent<BoxCollider>();
			return pickable.gameObject;
		}

		/// <summary>A GameObject reference replaced by a prefab (not in the scene).</summary>
		private static void SetPrefab(Component owner, string name, GameObject prefab)
		{
			Object.Destroy(Field<GameObject>(owner, name));
			FieldInfo(owner, name).SetValue(owner, prefab);
		}

		/// <summary>
		/// The GameOver scene: the statistics and coins installers, its own installer (the boxes' settings
		/// are its serialized data) and the prefabs asset (the popups). As the scene file holds them, the
		/// boxes window has one open button per box and a last close button, and the coin counters sit
		/// in an animated group.
		/// </summary>
		private static void GameOver()
		{
			Engine.SceneObject<UIHudInterface>();
			var context = Engine.SceneObject<SceneContext>();
			var installer = Engine.SceneObject<GameOverInstaller>();
			context.Installers.Add(Engine.SceneObject<StatisticInstaller>());
			context.Installers.Add(Engine.SceneObject<DublonsInstaller>());
			context.Installers.Add(installer);
			context.ScriptableObjectInstallers.Add(Engine.Asset<PrefabsInstaller>());

			var boxes = Field<BoxesWindowView>(installer, "_boxes");
			var buttons = new OpenButtonForBox[Field<BoxesWindowManager.Settings>(installer, "_boxesSettings").Boxes.Length + 1];
			for (var i = 0; i < buttons.Length; i++)
			{
				buttons[i] = Engine.SceneObject<OpenButtonForBox>();
				buttons[i].transform.SetParent(boxes.transform, false);
			}
			FieldInfo(boxes, "_buttons").SetValue(boxes, buttons);
			Field<Text>(boxes, "_dublonPlayer").gameObject.AddComponent<Animator>().gameObject.AddComponent<CanvasGroup>();
			Field<Text>(Field<RespawnWindowView>(installer, "_respawn"), "_dublonPlayer").gameObject.AddComponent<Animator>();
		}

		/// <summary>
		/// What the scene and prefab files hold beyond the references the engine fills: the components the
		/// code takes from a referenced object or finds in the scene. The player's head is the main camera
		/// (its animator shakes it), the arms hold the hand and the rod tip, the HUD's joysticks are a
		/// touchpad and a stick (its touch area a UI rect), the pause window fades as one group, the
		/// crafting window's top is an image.
		/// For the player's actions: the head is at eye height, the arms are before the eyes and the tools
		/// are meshes; footsteps and splashes are sounds; the sea is a wide surface tagged Water; the hook
		/// lands on the sea or an item and catches what is on the Item layer.
		/// </summary>
		private static void Compose(SurvivalInstaller survival, PrefabsInstaller prefabs)
		{
			var head = Field<Camera>(Field<Movement>(survival, "_player"), "_head");
			head.tag = "MainCamera";
			head.transform.localPosition = new Vector3(0f, 1.6f, 0f);
			head.gameObject.AddComponent<Animator>();
			var arms = Field<ArmsDrawer>(survival, "_armsDrawer");
			arms.transform.SetParent(head.transform, false);
			foreach (var tool in Field<Survival.Models.ArmsData>(survival, "_armsData").List)
				tool.MeshObject.AddComponent<MeshFilter>();
			new GameObject("Hand", typeof(HandTag)).transform.SetParent(arms.transform, false);
			new GameObject("RodTip", typeof(FishingRodTag)).transform.SetParent(arms.transform, false);

			var steps = Field<MovementControllerSettings>(survival, "_movementSettings").Settings;
			steps.Layer = LayerMask.GetMask("Foundation", "Island");
			Set(steps, "_raft", new[] { new AudioClip { name = "Step" } });
			Set(steps, "_water", new[] { new AudioClip { name = "Splash" } });
			var sea = new GameObject("Sea", typeof(BoxCollider));
			sea.tag = "Water";
			sea.layer = LayerMask.NameToLayer("Water");
			sea.GetComponent<BoxCollider>().size = new Vector3(2000f, 0.1f, 2000f);
			sea.transform.position = new Vector3(0f, Field<Movement>(survival, "_player").WaterLevel() - 0.05f, 0f);
			var hook = Field<HookDrawer>(prefabs, "_hook");
			Set(hook, "_mask", (LayerMask)LayerMask.GetMask("Item"));
			Set(hook, "_maskHit", (LayerMask)LayerMask.GetMask("Default", "Water", "Item", "Foundation"));

			var controls = Field<UIHudControlsPanel>(prefabs, "_hudControls");
			Replace(controls, "_joystickLook", Engine.Prefab<UITouchpad>());
			var stick = Engine.Prefab<UIStick>();
			Field<CanvasGroup>(stick, "_touchObject").gameObject.AddComponent<RectTransform>();
			Replace(controls, "_joystickMove", stick);
			Field<Image>(controls, "_actionImage").gameObject.AddComponent<Animator>();
			// A HUD marker's icon is a button (the view's template, not shown itself).
			var icon = Field<Image>(Field<Component>(prefabs, "_hudMarker"), "_prefab").gameObject;
			icon.AddComponent<Button>();
			icon.SetActive(false);
			Field<Component>(prefabs, "_pause").gameObject.AddComponent<CanvasGroup>();
			Field<Transform>(Field<Component>(prefabs, "_craftingView"), "_top").gameObject.AddComponent<Image>();

			// The bank's video cell (in its panel) hides its show button, the button's own image, when no
			// video is left (the prefabs asset, kept through scene loads, is composed again with each).
			var video = Field<UIRegularIAPsPanel>(prefabs, "_regularIaPsPanel").VideoCell;
			var show = Field<Component>(video, "_showButton").gameObject;
			if (Field<Image>(video, "_button").gameObject != show)
			{
				Object.Destroy(Field<Image>(video, "_button").gameObject);
				Set(video, "_button", show.AddComponent<Image>());
			}

			// The island trip's fade is an animated image (its times and the boat's speed are set here);
			// the map's reward window has a cell for each of an event's three rewards, the coin chest's
			// window a close button, the window buying more process slots a button for each offer, the
			// character panel a figure that takes the clothes dropped on it, and the process slot windows'
			// cancel button a label.
			var shading = Field<Component>(prefabs, "_shading");
			shading.gameObject.AddComponent<Image>();
			shading.gameObject.AddComponent<Animator>();
			JsonUtility.FromJsonOverwrite("{\"_timeToCreateBoat\":1,\"_timeToEnd\":2}", shading);
			JsonUtility.FromJsonOverwrite("{\"Speed\":30}", Field<Component>(prefabs, "_boat"));
			Parts<UIIslandRewardCell>(Field<Component>(prefabs, "_rewardView"), "_rewards", 3);
			Parts<UISimpleButton>(Field<Component>(prefabs, "_dublonChestOpen"), "_close", 1);
			Parts<BuyMoreButton>(Field<Component>(prefabs, "_buyMoreView"), "_buttons", Field<ProcessesSettings>(survival, "_processes").GetCosts().Length);
			var character = Field<Component>(prefabs, "_inventoryInfoNEW");
			if (character.GetComponentInChildren<ClothDragRelease>(true) == null)
				new GameObject("Figure", typeof(ClothDragRelease)).transform.SetParent(character.transform, false);
			foreach (var slots in new[] { "_needMoreProcesses", "_needMoreProcesses2" })
			{
				var cancel = Field<Component>(Field<Component>(prefabs, slots), "_cancel");
				if (cancel.GetComponentInChildren<Text>() == null)
					Engine.Prefab<Text>().transform.SetParent(cancel.transform, false);
			}
		}

		/// <summary>
		/// A view's array of parts, each a child named after the array (once: the prefabs asset is kept
		/// through scene loads).
		/// </summary>
		private static void Parts<T>(Component view, string name, int count) where T : Component
		{
			if (Field<T[]>(view, name).Length > 0)
				return;
			var parts = new T[count];
			for (var i = 0; i < parts.Length; i++)
			{
				parts[i] = Engine.Prefab<T>();
				parts[i].name = name;
				parts[i].transform.SetParent(view.transform, false);
			}
			Set(view, name, parts);
		}

		private static void Set(object owner, string name, object value)
		{
			FieldInfo(owner, name).SetValue(owner, value);
		}

		private static T Field<T>(object owner, string name)
		{
			return (T)FieldInfo(owner, name).GetValue(owner);
		}

		/// <summary>A GameObject reference replaced by a prefab part holding its component.</summary>
		private static void Replace(Component owner, string name, Component part)
		{
			Object.Destroy(Field<GameObject>(owner, name));
			part.transform.SetParent(owner.transform, false);
			FieldInfo(owner, name).SetValue(owner, part.gameObject);
		}

		private static FieldInfo FieldInfo(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
		}
	}
}
