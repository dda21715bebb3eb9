/*
 * A ScriptableObject asset holding the construction entries, searched by Uid.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// The construction data base (asset Constructions.json).
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/Constructions", fileName = "Constructions")]
	public class Constructions : ScriptableObject
	{
		public List<Construction> List = new List<Construction>();

		public Construction Find(string uid)
		{
			// Linear search that returns the first entry whose Uid equals uid, or the type's
			// default when none does.
			return List.Find(c => c.Uid == uid);
		}
	}
}
