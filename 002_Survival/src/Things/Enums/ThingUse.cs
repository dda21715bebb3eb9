namespace Things.Enums
{
	/// <summary>
	/// The tool an item works as when held; its name also keys the arms data of hammers.
	/// </summary>
	public enum ThingUse
	{
		None,
		Pickaxe,
		Hook,
		MetalHook,
		Spear,
		Axe,
		FishingRod,
		Hammer,
		MetalHammer
	}
}
