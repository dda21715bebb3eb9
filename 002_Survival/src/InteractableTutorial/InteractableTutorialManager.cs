using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;

namespace InteractableTutorial
{
	/// <summary>
	/// The interface hints the player has already been through, saved under
	/// "InteractableTutorial.Data"; Clear starts them over.
	/// </summary>
	public class InteractableTutorialManager
	{
		private const string DataKey = "InteractableTutorial.Data";

		private readonly IDataService _data;
		private List<string> _passed = new List<string>();

		public InteractableTutorialManager(IDataService data)
		{
			_data = data;
		}

		public void Load()
		{
			_passed = _data.GetObject<List<string>>(DataKey) ?? new List<string>();
		}

		public void Clear()
		{
			_passed = new List<string>();
			_data.SetObject(DataKey, _passed);
		}
	}
}
