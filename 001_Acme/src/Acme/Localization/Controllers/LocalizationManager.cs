using System.Collections.Generic;
using Acme.Localization.Interfaces;
using Acme.Models.Localization;

namespace Acme.Localization.Controllers
{
	/// <summary>
	/// Answers texts from the language table. Get(section, key) is the same as Get("section.key").
	/// An unknown section answers "No Translations", an unknown key of a known section "-".
	/// </summary>
	public class LocalizationManager : ILocalization
	{
		public const string NoSection = "No Translations";
		public const string NoKey = "-";

		private readonly Dictionary<string, string> _texts = new Dictionary<string, string>();
		private readonly HashSet<string> _sections = new HashSet<string>();

		public LocalizationManager(Language language)
		{
			foreach (var entry in language.Entries)
			{
				_texts[entry.Key] = entry.Value;
				var dot = entry.Key.LastIndexOf('.');
				if (dot > 0)
					_sections.Add(entry.Key.Substring(0, dot));
			}
		}

		public string Get(string key)
		{
			string text;
			if (_texts.TryGetValue(key, out text))
				return text;
			var dot = key.LastIndexOf('.');
			return dot > 0 && _sections.Contains(key.Substring(0, dot)) ? NoKey : NoSection;
		}

		public string Get(string section, string key)
		{
			return Get(section + "." + key);
		}
	}
}
