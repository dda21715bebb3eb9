// Stand-in for UnityEngine.WWW.texture (Unity engine): the downloaded picture as a Texture2D of the right size.
namespace UnityEngine
{
	public partial class WWW
	{
		public Texture2D texture => Texture2D.FromImage(bytes);
	}
}
