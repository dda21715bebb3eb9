using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// One vital (Health, Hunger, Thirst): its value up to Maximum, the restore cooldown Timer
	/// (ready when it reaches Period), the decay (one point each DecayPeriod seconds) and the
	/// alert thresholds passed one by one (CurrentAlertStep).
	/// </summary>
	public class Status
	{
		private readonly float[] _alerts;
		private float _decay;

		public Status(string uid, int maximum, float period, float decayPeriod, params float[] alerts)
		{
			Uid = uid;
			Maximum = maximum;
			Period = period;
			DecayPeriod = decayPeriod;
			_alerts = alerts;
			Value = maximum;
			Timer = period;
		}

		public string Uid { get; }
		public int Maximum { get; }
		public float Period { get; }
		public float DecayPeriod { get; }
		public int Value { get; private set; }
		public float Timer { get; set; }
		public int CurrentAlertStep { get; set; }

		public float Normalized()
		{
			return (float) Value / Maximum;
		}

		/// <summary>
		/// The threshold of the next alert, or -1 when every alert was given.
		/// </summary>
		public float CurrentAlertNormilized()
		{
			return CurrentAlertStep < _alerts.Length ? _alerts[CurrentAlertStep] : -1f;
		}

		/// <summary>
		/// Sets the value within 0..Maximum; rising back above passed thresholds re-arms them.
		/// </summary>
		public void SetValue(int value)
		{
			Value = Mathf.Clamp(value, 0, Maximum);
			while (CurrentAlertStep > 0 && Normalized() > _alerts[CurrentAlertStep - 1])
				CurrentAlertStep--;
		}

		/// <summary>
		/// Runs the cooldown timer and the decay for the passed seconds (no decay when
		/// DecayPeriod is 0).
		/// </summary>
		public void Step(float seconds)
		{
			Timer = Mathf.Min(Timer + seconds, Period);
			if (DecayPeriod <= 0) return;
			_decay += seconds;
			while (_decay >= DecayPeriod)
			{
				_decay -= DecayPeriod;
				SetValue(Value - 1);
			}
		}
	}
}
