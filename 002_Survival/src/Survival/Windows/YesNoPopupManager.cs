using System;
using System.Collections.Generic;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Survival.Views.UIView;

namespace Survival.Windows
{
	/// <summary>
	/// A question popup opened with a popup uid and its actions: the texts are
	/// "Popups.&lt;uid&gt;.Header" and ".Description"; yes closes the popup and then runs the first
	/// action, no only closes it.
	/// </summary>
	public class YesNoPopupManager : AbstractWindowManager, IOpen<KeyValuePair<string, Action[]>>, IPopUp
	{
		private readonly YesNoPopup _view;
		private readonly OnBack _onBack;
		private readonly LocalizationManager _localization;

		private Action[] _actions = new Action[0];

		public YesNoPopupManager(YesNoPopup view, OnBack onBack, LocalizationManager localization) : base(view)
		{
			_view = view;
			_onBack = onBack;
			_localization = localization;
		}

		public void Open(KeyValuePair<string, Action[]> value)
		{
			_actions = value.Value ?? new Action[0];
			_view.Refresh(_localization.Get("Popups." + value.Key + ".Header"), _localization.Get("Popups." + value.Key + ".Description"));
		}

		public override void Listen()
		{
			_view.Listen(OnYes, OnNo);
		}

		private void OnYes()
		{
			_onBack.Fire();
			if (_actions.Length > 0 && _actions[0] != null)
				_actions[0]();
		}

		private void OnNo()
		{
			_onBack.Fire();
		}
	}
}
