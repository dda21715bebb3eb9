using System;
using Acme.AbTest;
using Acme.Analytics;
using Acme.Cloud.DataService;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Acme.Joys;
using Acme.Localization.Controllers;
using Acme.Localization.Signals;
using Acme.Models.Localization;
using Acme.Utils;
using LoadLevelManager;
using LoadLevelManager.Signals;
using Other;
using Spreadsheets.Stepables;
using UnityEngine;
using Zenject;

namespace Installers
{
	/// <summary>
	/// The Game scene's main installer. OnQuit is fired when the application quits (the save
	/// listens to it).
	/// </summary>
	public class SurvivalInstaller : MonoInstaller
	{
		public static event Action OnQuit;

		[SerializeField] private Language _language;
		[SerializeField] private JoysPlayerSettings _joys;

		public override void InstallBindings()
		{
			// Acme framework: windows, saves, texts, analytics, A/B test, timers, scenes, inputs, stepping.
			Container.DeclareSignal<OnBack>();
			Container.DeclareSignal<Pause>();
			Container.DeclareSignal<UnloadLevel>();
			Container.DeclareSignal<EndGameTimer>();
			Container.DeclareSignal<LocalizationSignal.OnLanguageChanged>();
			Container.BindInterfacesAndSelfTo<WindowsController>().AsSingle();
			Container.Bind<IDataService>().To<PlayerPrefsDataService>().AsSingle();
			Container.Bind<AnalyticsManager>().AsSingle();
			Container.BindInstance(_language);
			Container.BindInterfacesAndSelfTo<LocalizationManager>().AsSingle();
			Container.Bind<AbTestManager>().AsSingle();
			Container.BindInterfacesAndSelfTo<GameTimer>().AsSingle();
			Container.Bind<LevelManager>().AsSingle();
			Container.BindInstance(_joys);
			Container.BindInstance(new GameObject("UnityHelper").AddComponent<UnityHelper>());
			Container.BindInterfacesTo<Stepper>().AsSingle();
		}

		private void OnApplicationQuit()
		{
			if (OnQuit != null)
				OnQuit();
		}

		private void OnDestroy()
		{
			// The handlers belong to this scene's objects; the next scene's subscribe again.
			OnQuit = null;
		}
	}
}
