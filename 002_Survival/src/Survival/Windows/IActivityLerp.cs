namespace Survival.Windows
{
	/// <summary>
	/// An activity done by holding the action button: Press is called each frame while held
	/// (returns the power 0..1), Release when let go, NotActual when it stops being offered.
	/// </summary>
	public interface IActivityLerp : IActivity
	{
		bool IsUse();
		float Press();
		void Release();
		void NotActual();
	}
}
