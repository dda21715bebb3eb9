// Stand-in for UnityEngine.MonoBehaviour (Unity engine): the base of scripts; coroutines and Invoke run by the
// player loop (Engine.Frame); messages (Awake, Start, Update...) are found by reflection.
using System.Collections;

namespace UnityEngine
{
	public partial class MonoBehaviour : Behaviour
	{

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null)
				throw new System.NullReferenceException("routine is null");
			if (_gameObject == null || !_gameObject.activeInHierarchy || !_gameObject.IsLive)
			{
				Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
				return null;
			}
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);

		public Coroutine StartCoroutine(string methodName, object value)
		{
			object result = Engine.Call(this, methodName, value, value != null);
			return result is IEnumerator routine ? StartCoroutine(routine) : null;
		}

		public void StopCoroutine(Coroutine routine) => Engine.StopCoroutines(this, c => c == routine);

		public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.Root == routine);

		public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.MethodName == methodName);

		public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

		public void CancelInvoke() => Engine.CancelInvokes(this, null);

		public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

		public bool IsInvoking() => Engine.IsInvoking(this, null);

		public bool IsInvoking(string methodName) => Engine.IsInvoking(this, methodName);

	}
}
