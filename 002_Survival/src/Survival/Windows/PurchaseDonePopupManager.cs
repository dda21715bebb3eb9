using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Acme.Localization.Controllers;
using Acme.Market;
using Survival.Views.UIView;

namespace Survival.Windows
{
	/// <summary>
	/// The popup after a purchase (or a video for coins): the goods' name ("&lt;uid&gt;.Name") and the
	/// coins received; OK closes it.
	/// </summary>
	public class PurchaseDonePopupManager : AbstractWindowManager, IOpen<Goods>, IPopUp
	{
		private readonly PurchaseDonePopup _view;
		private readonly OnBack _onBack;
		private readonly LocalizationManager _localization;

		public PurchaseDonePopupManager(PurchaseDonePopup view, OnBack onBack, LocalizationManager localization) : base(view)
		{
			_view = view;
			_onBack = onBack;
			_localization = localization;
		}

		public void Open(Goods goods)
		{
			_view.Refresh(_localization.Get(goods.Uid, "Name"), goods.Reward.Sum(x => x.Amount));
		}

		public override void Listen()
		{
			_view.Listen(_onBack.Fire);
		}
	}
}
