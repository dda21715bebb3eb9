// Stand-in for UnityEngine.Texture2D (Unity engine): a 2D picture of a given size; no pixels.
namespace UnityEngine
{
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}
}
