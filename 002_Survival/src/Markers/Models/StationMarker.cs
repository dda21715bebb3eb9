using System;
using Survival.Models;
using UnityEngine;

namespace Markers.Models
{
	/// <summary>
	/// The marker of a placed station, knowing its station.
	/// </summary>
	public class StationMarker : Marker
	{
		public StationMarker(string uid, string icon, Vector3 position, float maxScale, bool isScaling, bool isPulse, bool isBlink, Action onClick, StationInstance instance)
			: base(uid, icon, position, maxScale, isScaling, isPulse, isBlink, onClick)
		{
			Instance = instance;
		}

		public StationInstance Instance { get; }
	}
}
