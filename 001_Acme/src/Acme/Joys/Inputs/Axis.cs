namespace Acme.Joys.Inputs
{
	/// <summary>
	/// One input axis: the last value a joypad reported (-1..1).
	/// </summary>
	public class Axis
	{
		public float Value { get; private set; }

		public void Set(float value)
		{
			Value = value;
		}
	}
}
