/*
 * Belt cell that mirrors the inherited IsSelected flag into the animator's "Selected" bool. It
 * calls the animator and base only when the selection state actually changes.
 */
using UnityEngine;

namespace Survival.Widgets.UI.Cells_Controllers
{
	public class UIMainBeltCell : UIItemCell
	{
		[SerializeField]
		private Animator _animator;

		private static int _animSelected = Animator.StringToHash("Selected");

		public override void Select()
        {
			if (IsSelected)
				return;

			Debug.Log("Selected");
			_animator.SetBool(_animSelected, true);
			base.Select();
		}

		public override void Deselect()
		{
			if (!IsSelected)
				return;

			Debug.Log("Deselected");
			_animator.SetBool(_animSelected, false);
			base.Deselect();
		}

        /// <summary>
        /// Re-applies the stored selection on enable, so the animator matches IsSelected after the
        /// object was inactive.
        /// </summary>
        private void OnEnable()
        {
			_animator.SetBool(_animSelected, IsSelected);
		}
    }
}
