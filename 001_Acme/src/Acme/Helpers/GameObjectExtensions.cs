using UnityEngine;

namespace Acme.Helpers
{
	/// <summary>
	/// Shows or hides an object, or the object of a component.
	/// </summary>
	public static class GameObjectExtensions
	{
		public static void Activate(this GameObject gameObject)
		{
			gameObject.SetActive(true);
		}

		public static void Deactivate(this GameObject gameObject)
		{
			gameObject.SetActive(false);
		}

		public static void Activate(this Component component)
		{
			component.gameObject.SetActive(true);
		}

		public static void Deactivate(this Component component)
		{
			component.gameObject.SetActive(false);
		}
	}
}
