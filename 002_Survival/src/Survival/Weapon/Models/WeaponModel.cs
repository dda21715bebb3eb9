using System;

namespace Survival.Weapon.Models
{
	/// <summary>
	/// A weapon's reach and damage range.
	/// </summary>
	[Serializable]
	public class WeaponModel
	{
		public string Uid;
		public float Range;
		public float MinDamage;
		public float MaxDamage;

		public WeaponModel Clone()
		{
			return (WeaponModel) MemberwiseClone();
		}
	}
}
