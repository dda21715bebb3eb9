using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// Converts between world positions and the raft grid: a floor piece is one unit wide, grid
	/// X = Origin + 2x, Y = Origin + 2z, Z = y / Height.
	/// </summary>
	public class Coordinates
	{
		public const int Origin = 15;
		public const float Height = 2f;

		public Grid ToGrid(Vector3 position)
		{
			return new Grid(Origin + Mathf.RoundToInt(position.x * 2f), Origin + Mathf.RoundToInt(position.z * 2f),
				Mathf.RoundToInt(position.y / Height));
		}

		public Vector3 ToWorld(Grid grid)
		{
			return new Vector3((grid.X - Origin) / 2f, grid.Z * Height, (grid.Y - Origin) / 2f);
		}

		/// <summary>
		/// The aimed point snapped to the grid.
		/// </summary>
		public Vector3 ToPosition(Vector3 hit)
		{
			return ToWorld(ToGrid(hit));
		}

		public bool IsPlatform(Grid grid)
		{
			return Odd(grid.X) && Odd(grid.Y);
		}

		public bool IsWall(Grid grid)
		{
			return Odd(grid.X) != Odd(grid.Y);
		}

		/// <summary>
		/// Edges between pieces along x face sideways.
		/// </summary>
		public Quaternion Orientation(Grid grid)
		{
			return !Odd(grid.X) && Odd(grid.Y) ? Quaternion.Euler(0f, 90f, 0f) : Quaternion.identity;
		}

		private static bool Odd(int value)
		{
			return (value & 1) == 1;
		}
	}
}
