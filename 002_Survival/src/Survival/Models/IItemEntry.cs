namespace Survival.Models
{
	/// <summary>
	/// An amount of an item that a pickable or container gives; special items are handled apart.
	/// </summary>
	public interface IItemEntry
	{
		string Uid { get; }
		int Count { get; }
		bool Special { get; }
	}
}
