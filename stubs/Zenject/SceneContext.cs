// Stand-in for Zenject.SceneContext (Zenject 5 DI library): a scene's context. The host adds it first
// when it builds a scene and fills the two installer lists (the inspector's lists in Unity). In Awake,
// before the other objects of the scene wake, it installs its installers into a container whose parent
// is the ProjectContext's, queues every MonoBehaviour of its scene for injection, injects them and
// creates the NonLazy bindings; in Start it calls IInitializable.Initialize; each Update ITickable.Tick;
// when the scene unloads (OnDestroy) IDisposable.Dispose.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Zenject
{
	public class SceneContext : Context
	{
		public List<MonoInstaller> Installers = new List<MonoInstaller>();
		public List<ScriptableObjectInstaller> ScriptableObjectInstallers = new List<ScriptableObjectInstaller>();

		private void Awake()
		{
			var container = new DiContainer(ProjectContext.Instance.Container);
			var injectables = gameObject.scene.GetRootGameObjects()
				.SelectMany(DiContainer.InjectableBehaviours)
				.Where(x => !(x is Context));
			Install(container, Installers.Cast<IInstaller>().Concat(ScriptableObjectInstallers), injectables.ToList());
		}

		private void Start()
		{
			InitializeAll();
		}
	}
}
