using UnityEngine;

namespace Construct.Model
{
	/// <summary>
	/// Placement questions about the raft grid for the build preview.
	/// </summary>
	public class Building
	{
		private readonly Builder _builder;
		private readonly Coordinates _coordinates;

		public Building(Builder builder, Coordinates coordinates)
		{
			_builder = builder;
			_coordinates = coordinates;
		}

		/// <summary>
		/// Whether the point touches the raft floor: a floor piece beside it, or the floor piece
		/// under a centre or edge piece.
		/// </summary>
		public bool IsGroundConnected(Grid grid, Air placement)
		{
			switch (placement)
			{
				case Air.Ground:
					return _builder.HasFloorBeside(grid);
				case Air.Center:
					return _builder.At(grid, Air.Ground) != null;
				default:
					return _builder.At(new Grid(grid.X + 1, grid.Y, grid.Z), Air.Ground) != null ||
					       _builder.At(new Grid(grid.X - 1, grid.Y, grid.Z), Air.Ground) != null ||
					       _builder.At(new Grid(grid.X, grid.Y + 1, grid.Z), Air.Ground) != null ||
					       _builder.At(new Grid(grid.X, grid.Y - 1, grid.Z), Air.Ground) != null;
			}
		}

		/// <summary>
		/// Whether nothing is placed the same way at that point.
		/// </summary>
		public bool IsEmpty(Vector3 position, Air placement)
		{
			return _builder.At(_coordinates.ToGrid(position), placement) == null;
		}
	}
}
