using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Acme.Analytics
{
	/// <summary>
	/// Records game events with their properties; here an event is one log line.
	/// </summary>
	public class AnalyticsManager
	{
		public void Event(string name)
		{
			Event(name, null);
		}

		public void Event(string name, Dictionary<string, object> properties)
		{
			var values = properties == null ? "" : " {" + string.Join(", ", properties.Select(x => x.Key + ": " + x.Value)) + "}";
			Debug.Log("[Analytics] " + name + values);
		}
	}
}
