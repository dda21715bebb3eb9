// Stand-in for Zenject's installers (Zenject 5 DI library): a context injects each installer with its
// container, then calls InstallBindings.
using UnityEngine;

namespace Zenject
{
	public interface IInstaller
	{
		void InstallBindings();
	}

	public abstract class MonoInstaller : MonoBehaviour, IInstaller
	{
		[Inject] private DiContainer _container;

		protected DiContainer Container
		{
			get { return _container; }
		}

		public abstract void InstallBindings();
	}

	public abstract class ScriptableObjectInstaller : ScriptableObject, IInstaller
	{
		[Inject] private DiContainer _container;

		protected DiContainer Container
		{
			get { return _container; }
		}

		public abstract void InstallBindings();
	}

	public abstract class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller
		where TDerived : ScriptableObjectInstaller<TDerived>
	{
	}
}
