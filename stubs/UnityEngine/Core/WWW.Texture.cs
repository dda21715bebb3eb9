// Stand-in for UnityEngine.WWW (Unity engine), its texture: the downloaded PNG as a Texture2D of the size its
// header gives (no pixels are kept); null when the answer is not a PNG.
namespace UnityEngine
{
	public partial class WWW
	{
		private static readonly byte[] PngSignature = { 137, 80, 78, 71, 13, 10, 26, 10 };

		public Texture2D texture
		{
			get
			{
				var data = bytes;
				if (data.Length < 24)
				{
					return null;
				}
				for (var i = 0; i < PngSignature.Length; i++)
				{
					if (data[i] != PngSignature[i])
					{
						return null;
					}
				}
				// The IHDR chunk comes first: width and height are big-endian at bytes 16 and 20.
				return new Texture2D(BigEndian(data, 16), BigEndian(data, 20));
			}
		}

		private static int BigEndian(byte[] data, int at)
		{
			return (data[at] << 24) | (data[at + 1] << 16) | (data[at + 2] << 8) | data[at + 3];
		}
	}
}
