using Acme.Cloud.DataService.Interfaces;
using UnityEngine;

namespace Acme.AbTest
{
	/// <summary>
	/// The A/B test: a player who starts without a save joins it and is drawn into group 0 or 1
	/// once, kept from then on; a player who already had a save stays out of it.
	/// </summary>
	public class AbTestManager
	{
		private const string GroupKey = "AbTest.Group";
		private const string PlayerKey = "Player.Data";

		public AbTestManager(IDataService data)
		{
			if (!data.Has(GroupKey))
				data.SetInt(GroupKey, data.Has(PlayerKey) ? -1 : Random.Range(0, 2));
			Group = data.GetInt(GroupKey);
		}

		public bool IsActive
		{
			get { return Group >= 0; }
		}

		public int Group { get; private set; }
	}
}
