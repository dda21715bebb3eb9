// Stand-in for UnityEngine.Sprite (Unity engine): a picture cut from a texture; nothing is drawn.
namespace UnityEngine
{
	public sealed partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		/// <summary>The region and pivot only place the picture when drawn, which never happens here.</summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}
}
