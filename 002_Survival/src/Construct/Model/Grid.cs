namespace Construct.Model
{
	/// <summary>
	/// A point of the raft grid: X and Y across (odd on odd is a floor piece, odd on even an
	/// edge), Z the level.
	/// </summary>
	public struct Grid
	{
		public int X;
		public int Y;
		public int Z;

		public Grid(int x, int y, int z)
		{
			X = x;
			Y = y;
			Z = z;
		}
	}
}
