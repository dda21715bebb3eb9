using Acme.Gui;
using Dublons;
using Installers;
using UnityEngine;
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
			var context = Engine.SceneObject<SceneContext>();
			context.Installers.Add(Engine.SceneObject<SurvivalInstaller>());
			context.Installers.Add(Engine.SceneObject<StatisticInstaller>());
			context.Installers.Add(Engine.SceneObject<DublonsInstaller>());
			context.ScriptableObjectInstallers.Add(Engine.Asset<PrefabsInstaller>());
			return context;
		}
	}
}
