/*
 * Caches sprites loaded from Resources by name for the Image extension SetSprite, and tweens a
 * canvas group's alpha with DOTween.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Other.UISupport
{
	/// <summary>
	/// UI shortcuts: sprites by name (loaded once from Resources), and fading a canvas group.
	/// </summary>
	public static class UISupport
	{
		private static readonly Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

		public static Sprite GetSprite(string name)
		{
			Sprite sprite;
			// An entry cached as null, because no sprite had that name or it was destroyed, is
			// loaded again on each call.
			if (!Sprites.TryGetValue(name, out sprite) || sprite == null)
			{
				sprite = Resources.Load<Sprite>(name);
				Sprites[name] = sprite;
			}
			return sprite;
		}

		public static void SetSprite(this Image image, string name)
		{
			image.sprite = GetSprite(name);
		}

		public static void DoAlpha(this CanvasGroup group, float alpha, float duration)
		{
			// Tweens from the group's current alpha to the target over the given seconds.
			DOTween.To(() => group.alpha, x => group.alpha = x, alpha, duration);
		}
	}
}
