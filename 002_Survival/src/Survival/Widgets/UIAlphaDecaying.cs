namespace Survival.Widgets {
  using Acme.Helpers;
  using DG.Tweening;
  using Other.UISupport;
  using UnityEngine;

  [RequireComponent(typeof(CanvasGroup))]
  public class UIAlphaDecaying : MonoBehaviour {
    private CanvasGroup _widget;
    
    private Sequence _sequence;

    private void Awake() {
      _widget = GetComponent<CanvasGroup>();
      _widget.alpha = 0;
      // Starts fully transparent and inactive until it is shown.
      gameObject.Deactivate();
    }
  }
}
