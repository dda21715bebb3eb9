using UnityEngine;
using Zenject;

namespace Acme.Gui
{
	/// <summary>
	/// Makes the one instance of a window or panel prefab: a clone, injected by the container, placed
	/// under the scene's interface layer.
	/// </summary>
	public class UiInterfaceFactory<T> : IFactory<T> where T : Object
	{
		private readonly T _prefab;
		private readonly DiContainer _container;

		public UiInterfaceFactory(T prefab, DiContainer container)
		{
			_prefab = prefab;
			_container = container;
		}

		public T Create()
		{
			var layer = Object.FindObjectOfType<UIHudInterface>();
			return _container.InstantiatePrefabForComponent<T>(_prefab, layer == null ? null : layer.transform);
		}
	}
}
