using Things.Enums;
using UnityEngine;

namespace Survival.Ux
{
	/// <summary>
	/// A resource node (tagged "Resources"): the item it gives, how many per hit, and the tool that
	/// mines it.
	/// </summary>
	public class ResourcesId : MonoBehaviour
	{
		public string Uid;
		public int Count = 1;
		public ThingUse Tool = ThingUse.Pickaxe;
	}
}
