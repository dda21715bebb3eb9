using System;
using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// One built piece of the raft (saved): its uid, its construction (Element), its grid place
	/// and world position.
	/// </summary>
	[Serializable]
	public class Section
	{
		public string Uid;
		public string Element;
		public int X;
		public int Y;
		public int Z;
		public Vector3 Position;
		public Air Orientation;

		public Grid Grid => new Grid(X, Y, Z);
	}
}
