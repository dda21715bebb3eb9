using System.Collections.Generic;
using System.Linq;
using Survival.Signals;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Models
{
	/// <summary>
	/// The player's vitals: hunger and thirst decay over time, health drops while either is
	/// empty (health itself does not decay); eating raises them and damage lowers health (once a
	/// hit: the Damage signal; a hit from a place also comes as DamageWithPosition, for the HUD).
	/// </summary>
	public class PlayerStatus : ITickable
	{
		/// <summary>
		/// Seconds per health point lost while hunger or thirst is empty.
		/// </summary>
		public const float StarvingPeriod = 3f;

		private float _starving;

		public PlayerStatus(List<Status> statuses, Consume consume, Damage damage)
		{
			Health = statuses.First(s => s.Uid == "Health");
			Hunger = statuses.First(s => s.Uid == "Hunger");
			Thirst = statuses.First(s => s.Uid == "Thirst");
			consume.Listen(OnConsume);
			damage.Listen((source, amount) => OnDamage(amount));
		}

		public Status Health { get; }
		public Status Hunger { get; }
		public Status Thirst { get; }

		public void Tick()
		{
			Step(Time.deltaTime);
		}

		public void Step(float seconds)
		{
			Health.Step(seconds);
			Hunger.Step(seconds);
			Thirst.Step(seconds);
			if (Hunger.Value > 0 && Thirst.Value > 0)
			{
				_starving = 0;
				return;
			}
			_starving += seconds;
			while (_starving >= StarvingPeriod)
			{
				_starving -= StarvingPeriod;
				Health.SetValue(Health.Value - 1);
			}
		}

		private void OnConsume(Item item)
		{
			Hunger.SetValue(Hunger.Value + item.OnConsume.Hunger);
			Thirst.SetValue(Thirst.Value + item.OnConsume.Thirst);
			Health.SetValue(Health.Value + item.OnConsume.Health);
		}

		private void OnDamage(int amount)
		{
			Health.SetValue(Health.Value - amount);
		}
	}
}
