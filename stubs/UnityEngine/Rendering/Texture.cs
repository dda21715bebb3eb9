// Stand-in for UnityEngine.Texture (Unity engine): a picture's size; no pixels.
namespace UnityEngine
{
	public partial class Texture : Object
	{
		public int width { get; private protected set; }

		public int height { get; private protected set; }
	}
}
