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

		/// <summary>
		/// A texture the size that a PNG or JPEG file's header gives; other data gives Unity's 8x8 "broken image".
		/// </summary>
		internal static Texture2D FromImage(byte[] data)
		{
			if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G')
			{
				return new Texture2D(BigEndian(data, 16, 4), BigEndian(data, 20, 4));
			}
			if (data != null && data.Length >= 4 && data[0] == 0xFF && data[1] == 0xD8)
			{
				int i = 2;
				while (i + 9 < data.Length && data[i] == 0xFF)
				{
					byte marker = data[i + 1];
					bool frame = marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC;
					if (frame)
					{
						return new Texture2D(BigEndian(data, i + 7, 2), BigEndian(data, i + 5, 2));
					}
					i += 2 + BigEndian(data, i + 2, 2);
				}
			}
			return new Texture2D(8, 8);
		}

		private static int BigEndian(byte[] data, int offset, int count)
		{
			int value = 0;
			for (int k = 0; k < count; k++)
			{
				value = (value << 8) | data[offset + k];
			}
			return value;
		}
	}
}
