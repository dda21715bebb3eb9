namespace DamageSystem.Interfaces
{
	/// <summary>
	/// Something that shows being hurt and dying (the enemy views).
	/// </summary>
	public interface IDamage
	{
		void OnDamage();
		void OnDie();
	}
}
