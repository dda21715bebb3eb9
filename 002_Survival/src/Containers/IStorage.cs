using System;
using Containers.Models;

namespace Containers
{
	/// <summary>
	/// A named row of cells (backpack, belt, a station's input...) that tells its listeners of
	/// changes.
	/// </summary>
	public interface IStorage
	{
		string Uid { get; }
		Cell[] Cells { get; }
		int Length { get; }
		Cell Selected { get; }
		void Fire();
		void Listen(Action onChange);
		void Unlisten(Action onChange);
	}
}
