// Stand-in for Zenject.DiContainer's prefab and GameObject members (Zenject 5 DI library): a prefab is
// cloned inactive, every MonoBehaviour of the clone is injected, then the clone is activated, so its
// Awake/OnEnable already see their [Inject] members.
using System.Collections.Generic;
using UnityEngine;

namespace Zenject
{
	public partial class DiContainer
	{
		/// <summary>Where a context's container puts the prefabs it clones without a parent (ProjectContext: itself).</summary>
		internal Transform DefaultParent { get; set; }

		public GameObject InstantiatePrefab(Object prefab)
		{
			return InstantiatePrefab(prefab, null);
		}

		public GameObject InstantiatePrefab(Object prefab, Transform parentTransform)
		{
			var prefabObject = prefab is Component component ? component.gameObject : (GameObject)prefab;
			var parent = parentTransform != null ? parentTransform : DefaultParent;
			var wasActive = prefabObject.activeSelf;
			if (wasActive)
				prefabObject.SetActive(false);
			GameObject clone;
			try
			{
				clone = parent == null ? Object.Instantiate(prefabObject) : Object.Instantiate(prefabObject, parent, false);
			}
			finally
			{
				if (wasActive)
					prefabObject.SetActive(true);
			}
			InjectGameObject(clone);
			if (wasActive)
				clone.SetActive(true);
			return clone;
		}

		/// <summary>Clones the prefab through the container and returns the T component of the clone.</summary>
		public T InstantiatePrefabForComponent<T>(Object prefab, Transform parentTransform)
		{
			var clone = InstantiatePrefab(prefab, parentTransform);
			return (T)(object)FindComponent(clone, typeof(T));
		}

		/// <summary>Injects every MonoBehaviour under the GameObject (inactive ones too), children before parents.</summary>
		public void InjectGameObject(GameObject gameObject)
		{
			foreach (var behaviour in InjectableBehaviours(gameObject))
				Inject(behaviour);
		}

		internal static List<MonoBehaviour> InjectableBehaviours(GameObject gameObject)
		{
			var result = new List<MonoBehaviour>();
			AddInjectableBehaviours(gameObject.transform, result);
			return result;
		}

		private static void AddInjectableBehaviours(Transform transform, List<MonoBehaviour> result)
		{
			for (var i = 0; i < transform.childCount; i++)
				AddInjectableBehaviours(transform.GetChild(i), result);
			result.AddRange(transform.GetComponents<MonoBehaviour>());
		}

		private object CreateFromPrefab(BindInfo info)
		{
			return FindComponent(InstantiatePrefab((Object)info.Prefab), info.ConcreteType);
		}

		private static Component FindComponent(GameObject clone, System.Type type)
		{
			var component = clone.GetComponentInChildren(type, true);
			if (component == null)
				throw new ZenjectException("Could not find component '" + type.Name + "' in prefab '" + clone.name + "'");
			return component;
		}
	}
}
