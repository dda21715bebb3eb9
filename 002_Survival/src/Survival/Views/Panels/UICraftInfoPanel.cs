using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Other.UISupport;
using Survival.Widgets.Craft;
using Survival.Widgets.UI.Button;
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Views.Panels
{
	/// <summary>
	/// The chosen recipe in the crafting window: its result's icon and name, a line per ingredient
	/// (owned of required), the craft button (shown when it can be crafted) and the crafting
	/// progress.
	/// </summary>
	public class UICraftInfoPanel : AbstractPanel
	{
		[SerializeField] private GameObject _info;
		[SerializeField] private Image _icon;
		[SerializeField] private Text _name;
		[SerializeField] private UICraftResource _resource;
		[SerializeField] private Transform _resources;
		[SerializeField] private UISimpleButton _craft;
		[SerializeField] private Image _progress;

		private readonly List<UICraftResource> _lines = new List<UICraftResource>();

		public void Listen(Action onCraft)
		{
			_craft.Listen(onCraft);
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_craft.Unlisten();
		}

		public void Hide()
		{
			_info.SetActive(false);
		}

		public void Show(string icon, string name)
		{
			_info.SetActive(true);
			_icon.SetSprite(icon);
			_name.text = name;
		}

		/// <summary>
		/// One line per ingredient: icon, required and owned amounts; extra lines are hidden.
		/// </summary>
		public void SetResources(string[] icons, int[] required, int[] owned)
		{
			while (_lines.Count < icons.Length)
				_lines.Add(Instantiate(_resource, _resources, false));
			for (var i = 0; i < _lines.Count; i++)
			{
				if (i < icons.Length)
					_lines[i].Set(icons[i], required[i], owned[i]);
				else
					_lines[i].Deactivate();
			}
		}

		public void SetCraft(bool canCraft)
		{
			_craft.gameObject.SetActive(canCraft);
		}

		public void SetProgress(float ratio)
		{
			_progress.fillAmount = ratio;
		}
	}
}
