/*
 * Base item cell that shows an icon, a durability bar scaled to the item's durability and an
 * amount label. It tracks a selection flag that subclasses can react to. Pointer clicks are
 * forwarded to two callback chains, one without an argument and one with the cell's index.
 */
using Other.UISupport;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Survival.Widgets
{
	public class UIItemCell : MonoBehaviour, IPointerClickHandler
	{
		public bool IsSelected { get; private set; }

		[SerializeField]
		protected Image _icon;

		[SerializeField]
		protected Image _health;

		[SerializeField]
		protected Gradient _healthColor;

		[SerializeField]
		protected Text _amount;

		protected int _index;

		private float _height;

		private Vector2 _sizeV;

		private RectTransform _healthRect;

		/// <summary>
		/// Both callbacks start as no-op delegates, so OnClick can invoke them without null checks.
		/// Listen appends with +=, so repeated Listen calls stack handlers until Unlisten replaces
		/// them with fresh no-ops.
		/// </summary>
		protected Action<int> _onClickInt = new Action<int>(a => { return; });

		protected Action _onClick = new Action(() => { return; });

		private void Awake()
		{
			_healthRect = _health.rectTransform;
			_height = _healthRect.sizeDelta.y;
			_sizeV = _healthRect.sizeDelta;
		}

		public void Listen(int index, Action<int> onClick)
		{
			_index = index;
			_onClickInt += onClick;
		}

		public virtual void Listen(Action onClick)
		{
			_onClick += onClick;
		}

		public virtual void Unlisten()
		{
			_onClickInt = new Action<int>(a => { return; });
			_onClick = new Action(() => { return; });
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			OnClick();
		}

		protected virtual void OnClick()
		{
			_onClick();
			_onClickInt(_index);
		}

		public virtual void Set(string icon, string label = " ", float durability = 0)
        {
			if (!string.IsNullOrEmpty(icon))
            {
				_icon.enabled = true;
				_icon.SetSprite(icon);
				_health.enabled = true;
				// The bar height is the cached full height times durability, e.g. 60 × 0.5 = 30.
				// The bar is enabled whenever an icon is shown, even at durability 0.
				_sizeV.y = _height * durability;
				_healthRect.sizeDelta = _sizeV;
				_health.color = _healthColor.Evaluate(durability);
			}
            else
            {
				_icon.enabled = false;
				_health.enabled = false;
			}

			// The label is written in both branches; its default value is a single space.
			_amount.text = label;
		}

		public virtual void Clear()
		{
			// Unity's overloaded equality reports destroyed objects as null, so Clear does nothing
			// on a destroyed cell or when a reference is missing.
			if (gameObject == null || _health == null || _icon == null || _amount == null)
				return;

			_health.enabled = false;
			_icon.enabled = false;
			_amount.text = string.Empty;
		}

		public virtual void Select()
		{
			IsSelected = true;
		}

		public virtual void Deselect()
		{
			IsSelected = false;
		}
	}
}
