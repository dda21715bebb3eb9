using UnityEngine;

namespace Survival.Map
{
	/// <summary>
	/// A place on the map: where it lies and whether it can be chosen now.
	/// </summary>
	public interface ILocation
	{
		string Uid { get; }
		Vector3 GetPosition();
		void SetState(bool state);
	}
}
