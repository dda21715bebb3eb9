using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// A tool as drawn in the player's hands: its mesh and its draw and use clip names.
	/// </summary>
	public class ToolsSettings
	{
		public string Name { get; set; }
		public GameObject ObjectMesh { get; set; }
		public string Draw { get; set; }
		public string Use { get; set; }
	}
}
