// Stand-in for UnityEngine.UI.InputField (Unity UI): a text box; keeps the string typed into it (null is stored as empty).
namespace UnityEngine.UI
{
	public partial class InputField : MonoBehaviour
	{
		private string _text = string.Empty;

		public string text
		{
			get => _text;
			set => _text = value ?? string.Empty;
		}
	}
}
