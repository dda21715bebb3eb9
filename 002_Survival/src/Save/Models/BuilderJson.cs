using System;
using System.Collections.Generic;
using Construct.Model;

namespace Save.Models
{
	/// <summary>
	/// Saved under "Builder.Data" (and the raft kept after the tutorial under
	/// "Builder.Tutorial"): every built section.
	/// </summary>
	[Serializable]
	public class BuilderJson
	{
		public List<Section> Sections = new List<Section>();
	}
}
