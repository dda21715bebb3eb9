using UnityEngine;

namespace Acme.SimpleLogger
{
	/// <summary>
	/// A log line being styled (colour, bold, italic) before it is written with Log().
	/// </summary>
	public class LogLine
	{
		private string _text;

		public LogLine(string text)
		{
			_text = text;
		}

		public LogLine Red
		{
			get { return Wrap("<color=red>", "</color>"); }
		}

		public LogLine Green
		{
			get { return Wrap("<color=green>", "</color>"); }
		}

		public LogLine Blue
		{
			get { return Wrap("<color=blue>", "</color>"); }
		}

		public LogLine Bold
		{
			get { return Wrap("<b>", "</b>"); }
		}

		public LogLine Italic
		{
			get { return Wrap("<i>", "</i>"); }
		}

		public void Log()
		{
			Debug.Log(_text);
		}

		private LogLine Wrap(string open, string close)
		{
			_text = open + _text + close;
			return this;
		}
	}
}
