namespace DefaultNamespace.Survival.Islands
{
	/// <summary>
	/// The kinds of island. The values run from 0 without gaps (a random kind is drawn by number)
	/// and are stored in the assets and the save, so each keeps its number.
	/// </summary>
	public enum IslandTypes
	{
		Sandbank = 0,
		Sandbank2 = 1,
		Sandbank3 = 2,
		Sandbank4 = 3,
		Sandbank5 = 4,
		Sandbank6 = 5,
		Sandbank7 = 6,
		Sandbank8 = 7,
		Sandbank9 = 8,
		Sandbank10 = 9,
		Container = 10,
		Container2 = 11,
		Container3 = 12
	}
}
