namespace DamageSystem.Interfaces
{
	/// <summary>
	/// Something that shows being hurt and dying (the enemy views; the managers call them directly).
	/// </summary>
	public interface IDamage
	{
	}
}
