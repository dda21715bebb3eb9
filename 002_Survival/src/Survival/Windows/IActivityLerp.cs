namespace Survival.Windows
{
	/// <summary>
	/// An activity done by holding the action button: whether it is in use, the power built while
	/// held (0..1), the release, and the end when it stops being actual.
	/// </summary>
	public interface IActivityLerp : IActivity
	{
		bool IsUse();
		float Press();
		void Release();
		void NotActual();
	}
}
