using System.Reflection;
using Acme.Gui;
using Acme.Joys;
using Dublons;
using Installers;
using Survival.Components.Tags;
using Survival.Drawers;
using Survival.Views;
using Survival.Views.UIView;
using Survival.Widgets;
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
			Engine.AddScene("Game", 0, () => Build());
			Engine.AddScene("Map", 1, () => Build().Installers.Add(Engine.SceneObject<MapInstaller>()));
		}

		private static SceneContext Build()
		{
			Engine.SceneObject<UIHudController>();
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
			return context;
		}

		/// <summary>
		/// What the scene and prefab files hold beyond the references the engine fills: the components the
		/// code takes from a referenced object or finds in the scene. The player's head is the main camera
		/// (its animator shakes it), the arms hold the hand and the rod tip, the HUD's joysticks are a
		/// touchpad and a stick, the pause window fades as one group, the crafting window's top is an image.
		/// </summary>
		private static void Compose(SurvivalInstaller survival, PrefabsInstaller prefabs)
		{
			var head = Field<Camera>(Field<Movement>(survival, "_player"), "_head");
			head.tag = "MainCamera";
			head.gameObject.AddComponent<Animator>();
			var arms = Field<ArmsDrawer>(survival, "_armsDrawer");
			new GameObject("Hand", typeof(HandTag)).transform.SetParent(arms.transform, false);
			new GameObject("RodTip", typeof(FishingRodTag)).transform.SetParent(arms.transform, false);

			var controls = Field<UIHudControlsPanel>(prefabs, "_hudControls");
			Replace(controls, "_joystickLook", Engine.Prefab<UITouchpad>());
			Replace(controls, "_joystickMove", Engine.Prefab<UIStick>());
			Field<Image>(controls, "_actionImage").gameObject.AddComponent<Animator>();
			Field<Component>(prefabs, "_pause").gameObject.AddComponent<CanvasGroup>();
			Field<Transform>(Field<Component>(prefabs, "_craftingView"), "_top").gameObject.AddComponent<Image>();

			// The island trip's fade is an animated image (its times and the boat's speed are set here);
			// the map's reward window has a cell for each of an event's three rewards.
			var shading = Field<Component>(prefabs, "_shading");
			shading.gameObject.AddComponent<Image>();
			shading.gameObject.AddComponent<Animator>();
			JsonUtility.FromJsonOverwrite("{\"_timeToCreateBoat\":1,\"_timeToEnd\":2}", shading);
			JsonUtility.FromJsonOverwrite("{\"Speed\":30}", Field<Component>(prefabs, "_boat"));
			var reward = Field<Component>(prefabs, "_rewardView");
			var cells = new UIIslandRewardCell[3];
			for (var i = 0; i < cells.Length; i++)
			{
				cells[i] = Engine.Prefab<UIIslandRewardCell>();
				cells[i].transform.SetParent(reward.transform, false);
			}
			FieldInfo(reward, "_rewards").SetValue(reward, cells);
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
