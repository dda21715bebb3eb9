using System;
using UnityEngine;

namespace Survival.Models
{
	/// <summary>
	/// When the low-vitals messages show (asset EventParams.json): for a vital (Status), at or
	/// below a share of its maximum (Value), the message key suffix and its condition name.
	/// </summary>
	[CreateAssetMenu(menuName = "Survival/EventParams", fileName = "EventParams")]
	public class EventParams : ScriptableObject
	{
		[Serializable]
		public class EventMessageParam
		{
			public string Status;
			public float Value;
			public string MessageKey;
			public string Condition;
		}

		public EventMessageParam[] Params = new EventMessageParam[0];
	}
}
