using System.Text;

namespace Utils
{
	/// <summary>
	/// Text helpers.
	/// </summary>
	public static class Helpers
	{
		/// <summary>
		/// Groups the digits of a number by thousands with spaces: "12000" gives "12 000".
		/// </summary>
		public static string SetSpaces(string number)
		{
			var text = new StringBuilder();
			for (var i = 0; i < number.Length; i++)
			{
				if (i > 0 && (number.Length - i) % 3 == 0)
					text.Append(' ');
				text.Append(number[i]);
			}
			return text.ToString();
		}
	}
}
