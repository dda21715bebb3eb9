// Stand-in for Zenject.ProjectContext (Zenject 5 DI library): the app-wide context, made once when the
// first SceneContext starts, kept across scene loads; its container is the parent of every scene's.
// Not in Zenject: the host names its installers in ProjectContext.Installers (Unity reads them from a
// prefab in Resources): each entry gets the ProjectContext's GameObject and returns an installer, e.g.
// `go => go.AddComponent<SomeMonoInstaller>()` or `go => someScriptableObjectInstaller`.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
	public class ProjectContext : Context
	{
		public static readonly List<Func<GameObject, IInstaller>> Installers = new List<Func<GameObject, IInstaller>>();

		private static ProjectContext _instance;

		public static ProjectContext Instance
		{
			get
			{
				if (_instance == null)
					Create();
				return _instance;
			}
		}

		private static void Create()
		{
			var gameObject = new GameObject("ProjectContext");
			DontDestroyOnLoad(gameObject);
			_instance = gameObject.AddComponent<ProjectContext>();
			var container = new DiContainer { DefaultParent = gameObject.transform };
			var installers = Installers.Select(x => x(gameObject)).ToList();
			_instance.Install(container, installers, new MonoBehaviour[0]);
			_instance.InitializeAll();
		}
	}
}
