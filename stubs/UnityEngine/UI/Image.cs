// Stand-in for UnityEngine.UI.Image (Unity UI): shows a sprite; keeps the sprite and the fill amount (0..1).
namespace UnityEngine.UI
{
	public partial class Image : Graphic
	{
		private float _fillAmount = 1f;

		public Sprite sprite { get; set; }

		public float fillAmount
		{
			get => _fillAmount;
			set => _fillAmount = Mathf.Clamp01(value);
		}
	}
}
