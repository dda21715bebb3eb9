using UnityEngine;

namespace Acme.Joys
{
	/// <summary>
	/// Settings asset holding the player's inputs.
	/// </summary>
	[CreateAssetMenu(menuName = "Acme/JoysPlayerSettings", fileName = "JoysPlayerSettings")]
	public class JoysPlayerSettings : ScriptableObject
	{
		public JoysPlayer Joys = new JoysPlayer();
	}
}
