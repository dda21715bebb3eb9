using System;
using Containers;
using Containers.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;

namespace Survival.Views.Panels
{
	/// <summary>
	/// A storage chest: its cells, each locked until opened for a video or for dublons (the price on
	/// the lock); the locks blink while the chest is open.
	/// </summary>
	public class UIChestPanel : UIStationPanel
	{
		private IStorage _storage;
		private int _cost;

		public void Set(Storage storage)
		{
			_storage = storage;
			Display(storage).Initialize(storage);
		}

		public void SetCost(int cost)
		{
			_cost = cost;
		}

		public void Listen(string header, Action<int, IStorage> onClick, Action<int, IStorage> onDrag, Action<int> onOpen, UIDragItem dragItem)
		{
			ListenStation(header, dragItem);
			ContainerListen(onClick, onDrag, _storage);
			Lock(_storage.Length, onOpen);
			foreach (var cellLock in Locks)
				cellLock.SetCost(_cost);
		}

		public void Refresh()
		{
			Refresh(_storage);
		}

		public void RefreshButtons(UIVideoButton.ButtonType type)
		{
			foreach (var cellLock in Locks)
				cellLock.SetType(type);
		}

		public void Blink()
		{
			foreach (var cellLock in Locks)
				cellLock.SetBlink(true);
		}

		public void Off()
		{
			foreach (var cellLock in Locks)
				cellLock.SetBlink(false);
		}

		public bool IsEnable()
		{
			return gameObject.activeInHierarchy;
		}
	}
}
