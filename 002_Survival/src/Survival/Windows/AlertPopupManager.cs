/*
 * An alert popup whose header and description come from localization keys built from the uid. A
 * header that is missing falls back to a generic text. The close button fires the OnBack signal.
 */
namespace Survival.Windows {
  using Acme.Gui.Abstractions;
  using Acme.Gui.Interfaces;
  using Acme.Gui.Signals;
  using Acme.Localization.Controllers;
  using Zenject;
  
  using Views.UIView;

  public class AlertPopupManager : AbstractWindowManager, IOpen<string>, IPopUp {
    private readonly UIAlertPopup _view;
    private readonly OnBack _onBack;
    private readonly LocalizationManager _localization;

    public AlertPopupManager(
      UIAlertPopup view,
      OnBack onBack,
      LocalizationManager localization
    ) : base(view) {
      _view = view;
      _onBack = onBack;
      _localization = localization;
    }

    public override void Listen() {
      _view.Listen(OnClose);
    }
    
    public override void Unlisten() {
      _view.Unlisten();
    }

    public void Open(string uid) {
      var header = _localization.Get("Popups." + uid + ".Header");
      // "-" and "No Translations" are treated as a missing header. For uid "X", if
      // "Popups.X.Header" yields "-", the text of "Popups.Alert.Attention" is shown instead.
      if (header == "-" || header == "No Translations") {
        header = _localization.Get("Popups.Alert.Attention");
      }
      var description = _localization.Get("Popups." + uid + ".Description");
      _view.Refresh(header, description);
    }

    /// <summary>
    /// Closing is delegated to the OnBack signal and does not hide the view here.
    /// </summary>
    private void OnClose() {
      _onBack.Fire();
    }
  }
}
