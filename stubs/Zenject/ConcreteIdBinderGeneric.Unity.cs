// Stand-in for Zenject's prefab binder (Zenject 5 DI library): FromComponentInNewPrefab clones the prefab
// through the container and hands on the bound component of the clone.
using UnityEngine;

namespace Zenject
{
	public partial class ConcreteIdBinderGeneric<TContract>
	{
		public ConcreteIdBinderGeneric<TContract> FromComponentInNewPrefab(Object prefab)
		{
			Info.Source = BindSource.NewPrefab;
			Info.Prefab = prefab;
			return this;
		}
	}
}
