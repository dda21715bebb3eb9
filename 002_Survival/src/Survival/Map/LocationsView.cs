using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// The layer of the map that holds the location views.
	/// </summary>
	public class LocationsView : MonoBehaviour
	{
	}
}
