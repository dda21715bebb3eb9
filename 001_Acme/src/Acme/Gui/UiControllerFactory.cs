using UnityEngine;
using Zenject;

namespace Acme.Gui
{
	/// <summary>
	/// Makes the one instance of a HUD prefab: a clone, injected by the container, placed under the
	/// scene's HUD-control layer.
	/// </summary>
	public class UiControllerFactory<T> : IFactory<T> where T : Object
	{
		private readonly T _prefab;
		private readonly DiContainer _container;

		public UiControllerFactory(T prefab, DiContainer container)
		{
			_prefab = prefab;
			_container = container;
		}

		public T Create()
		{
			var layer = Object.FindObjectOfType<UIHudController>();
			return _container.InstantiatePrefabForComponent<T>(_prefab, layer == null ? null : layer.transform);
		}
	}
}
