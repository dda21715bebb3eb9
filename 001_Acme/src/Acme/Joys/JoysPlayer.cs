using System;
using Acme.Joys.Inputs;

namespace Acme.Joys
{
	/// <summary>
	/// The player's inputs: moving (Straight, Sideways), looking (Yaw, Pitch) and the look
	/// sensitivity.
	/// </summary>
	[Serializable]
	public class JoysPlayer
	{
		public float Sensitivity = 1f;

		[NonSerialized] public readonly Axis Straight = new Axis();
		[NonSerialized] public readonly Axis Sideways = new Axis();
		[NonSerialized] public readonly Axis Yaw = new Axis();
		[NonSerialized] public readonly Axis Pitch = new Axis();
	}
}
