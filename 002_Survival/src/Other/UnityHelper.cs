using System.Collections;
using UnityEngine;

namespace Other
{
	/// <summary>
	/// Runs coroutines for classes that are not MonoBehaviours.
	/// </summary>
	public class UnityHelper : MonoBehaviour
	{
		public Coroutine StartRoutine(IEnumerator routine)
		{
			return StartCoroutine(routine);
		}

		public void StopRoutine(Coroutine routine)
		{
			if (routine != null)
				StopCoroutine(routine);
		}
	}
}
