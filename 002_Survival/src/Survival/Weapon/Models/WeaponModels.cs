/*
 * Keeps the weapon entries in a Unity asset; Get looks one up by uid and returns null when no
 * entry matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Weapon.Models
{
	/// <summary>
	/// The weapon data base (asset WeaponModels.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/WeaponModels", fileName = "WeaponModels")]
	public class WeaponModels : ScriptableObject
	{
		public List<WeaponModel> List = new List<WeaponModel>();

		public WeaponModel Get(string uid)
		{
			// Find returns the first match, so with duplicate uids the earlier entry wins; callers
			// get the stored instance, not a Clone.
			return List.Find(w => w.Uid == uid);
		}
	}
}
