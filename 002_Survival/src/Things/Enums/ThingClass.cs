namespace Things.Enums
{
	/// <summary>
	/// What an item is for: eaten, built, worn or held.
	/// </summary>
	public enum ThingClass
	{
		Resource,
		Consumable,
		Food,
		Build,
		SingleBuild,
		Weapon,
		Tool,
		Hat,
		Cape,
		Pants,
		Boots
	}
}
