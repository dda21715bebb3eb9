using Survival.Signals;
using Things.Enums;

namespace Survival.Ux
{
	/// <summary>
	/// Gives the player what a resource node yields when it is hit with the right tool.
	/// </summary>
	public class ResourcesManager
	{
		private readonly AddItem _addItem;

		public ResourcesManager(AddItem addItem)
		{
			_addItem = addItem;
		}

		public void Take(ResourcesId resource, ThingUse tool)
		{
			if (resource == null || resource.Tool != tool || string.IsNullOrEmpty(resource.Uid)) return;
			_addItem.Fire(resource.Uid, resource.Count);
		}
	}
}
