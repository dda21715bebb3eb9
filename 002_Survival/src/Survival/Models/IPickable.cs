using System.Collections.Generic;

namespace Survival.Models
{
	/// <summary>
	/// Something floating or lying around that gives items when taken.
	/// </summary>
	public interface IPickable
	{
		string Uid { get; }
		bool Special { get; }
		IEnumerable<IItemEntry> GetEntries();
	}
}
