using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// Marks a built piece in the world with its section uid and construction.
	/// </summary>
	public class ConstructionInstance : MonoBehaviour
	{
		public string Uid;
		public string Element;
	}
}
