using System;
using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// A buildable piece of the construction data base: where it sits and what it needs.
	/// </summary>
	[Serializable]
	public class Construction
	{
		public string Uid;
		public Air Placement;
		public SectionType SectionType;

		/// <summary>
		/// The section this piece would be at the grid point (rotation kept for the caller).
		/// </summary>
		public Section GetSection(Grid grid, int rotationY)
		{
			return new Section
			{
				Uid = Guid.NewGuid().ToString(),
				Element = Uid,
				X = grid.X,
				Y = grid.Y,
				Z = grid.Z,
				Position = new Coordinates().ToWorld(grid),
				Orientation = Placement
			};
		}
	}
}
