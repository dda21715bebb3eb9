using System;
using System.Collections;
using Acme.Gui.Abstractions;
using UnityEngine;

namespace Survival.Controllers
{
	/// <summary>
	/// The fishing bobber: it floats until a fish bites after a few seconds, and the bite lasts a
	/// moment (the first fishing bites soon and long). A tap reports whether it came during a bite;
	/// the start and the end of a bite (missed, or the bobber put away) are reported as a catch
	/// chance (true, then false).
	/// </summary>
	public class UIFishingBobber : AbstractPanel
	{
		private static readonly int BiteHash = Animator.StringToHash("Bite");

		[SerializeField] private Animator _animator;
		[SerializeField] private float _minWait = 2f;
		[SerializeField] private float _maxWait = 6f;
		[SerializeField] private float _bite = 1.5f;

		private Action<bool> _onClick;
		private Action<bool> _onCatch;
		private bool _biting;

		public void Listen(Action<bool> onClick, Action<bool> onCatch)
		{
			_onClick = onClick;
			_onCatch = onCatch;
		}

		public override void Unlisten()
		{
			base.Unlisten();
			_onClick = null;
			_onCatch = null;
		}

		/// <summary>
		/// Placed on the HUD hidden; it shows when fishing starts.
		/// </summary>
		public override void Attach(Transform parent)
		{
			base.Attach(parent);
			gameObject.SetActive(false);
		}

		public void Activate()
		{
			gameObject.SetActive(true);
		}

		public void Deactivate()
		{
			StopAllCoroutines();
			_biting = false;
			_animator.SetBool(BiteHash, false);
			if (_onCatch != null)
				_onCatch(false);
			gameObject.SetActive(false);
		}

		public void StartAnimate()
		{
			StopAllCoroutines();
			StartCoroutine(Bite(UnityEngine.Random.Range(_minWait, _maxWait), _bite));
		}

		public void FirstFishingAnimate()
		{
			StopAllCoroutines();
			StartCoroutine(Bite(_minWait, _bite * 2f));
		}

		public void OnClick()
		{
			var caught = _biting;
			Deactivate();
			if (_onClick != null)
				_onClick(caught);
		}

		private IEnumerator Bite(float wait, float length)
		{
			_biting = false;
			yield return new WaitForSeconds(wait);
			_biting = true;
			_animator.SetBool(BiteHash, true);
			if (_onCatch != null)
				_onCatch(true);
			yield return new WaitForSeconds(length);
			_biting = false;
			_animator.SetBool(BiteHash, false);
			if (_onCatch != null)
				_onCatch(false);
		}
	}
}
