using System;
using Containers;
using Containers.Models;
using Other.UISupport;
using Survival.Models;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The Christmas tree: the toys to hang (the recipe's result, with its input cells, the first two
	/// locked until opened for a video) and the collect button; after collecting, the gifts window
	/// with the gifts, the dublons and the take button.
	/// </summary>
	public class UIChristmasPanel : UIStationPanel
	{
		private const int LockedCells = 2;

		[SerializeField] private UISimpleButton _collect;
		[SerializeField] private UISimpleButton _take;
		[SerializeField] private GameObject _craftWindow;
		[SerializeField] private GameObject _giftsWindow;
		[SerializeField] private Image _result;
		[SerializeField] private Text _dublons;

		private IStorage _output;

		public void Listen(string header, Action onCollect, Action onTake, Action<int> onOpenCell, UIDragItem dragItem, Storage output)
		{
			ListenStation(header, dragItem);
			_output = output;
			ShowOutput(output);
			_collect.Listen(onCollect);
			_take.Listen(onTake);
			Lock(LockedCells, onOpenCell);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_collect.Unlisten();
			_take.Unlisten();
		}

		public void OpenCraftWindow(StationRecipe recipe)
		{
			_giftsWindow.SetActive(false);
			_craftWindow.SetActive(true);
			_result.SetSprite(recipe.Result[0].Item.Icon);
		}

		public void OpenTakeGiftsWindow(Cell[] gifts, int dublons)
		{
			_craftWindow.SetActive(false);
			_giftsWindow.SetActive(true);
			_dublons.text = dublons.ToString();
			Refresh(_output);
		}

		public bool IsVideoButtonEnable(int index)
		{
			return IsLocked(index);
		}

		public void SetActiveCollect(bool active)
		{
			_collect.gameObject.SetActive(active);
		}
	}
}
