// Stand-in for UnityEngine.UI.Text (Unity UI): a label; keeps its string (null is stored as empty, as in Unity).
namespace UnityEngine.UI
{
	public partial class Text : Graphic
	{
		private string _text = string.Empty;

		public string text
		{
			get => _text;
			set => _text = value ?? string.Empty;
		}
	}
}
