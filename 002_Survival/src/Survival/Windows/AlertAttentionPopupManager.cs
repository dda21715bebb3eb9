/*
 * An alert popup. Open builds a header, an attention line and a description from localization keys
 * and passes them to the view. The close button fires the OnBack signal rather than closing the
 * window directly.
 */
namespace Survival.Windows {
  using Acme.Gui.Abstractions;
  using Acme.Gui.Interfaces;
  using Acme.Gui.Signals;
  using Acme.Localization.Controllers;
  using System;
  using Zenject;
  using Views.UIView;

  public class AlertAttentionPopupManager : AbstractWindowManager, IOpen<string>, IPopUp {
    private readonly UIAlertAttentionPopup _view;
    private readonly OnBack _onBack;
    private readonly LocalizationManager _localization;

    public AlertAttentionPopupManager(
      UIAlertAttentionPopup view,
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
      // The header and attention texts are shared by every alert, and the header is upper-cased.
      // Only the description depends on uid, so uid "X" reads key "Popups.X.Description".
      var header = _localization.Get("Popups.Alert.Header").ToUpper();
      var description = _localization.Get("Popups." + uid + ".Description");
      var attention = _localization.Get("Popups.Alert.Attention");
      _view.Refresh(header, attention, description);
    }

    /// <summary>
    /// Closing goes through OnBack so that the window controller handling that signal performs the
    /// actual close.
    /// </summary>
    private void OnClose() {
      _onBack.Fire();
    }
  }
}
