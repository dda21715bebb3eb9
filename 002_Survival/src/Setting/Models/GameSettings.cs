using UnityEngine;

namespace Setting.Models
{
	/// <summary>
	/// The player's game settings (asset GameSettings.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/GameSettings", fileName = "GameSettings")]
	public class GameSettings : ScriptableObject
	{
		public bool Vibration = true;

		/// <summary>
		/// Vibrates when vibration is on.
		/// </summary>
		public void HandleVibration()
		{
			if (Vibration) Handheld.Vibrate();
		}
	}
}
