namespace Survival.Widgets {
  using Acme.Helpers;
  using DG.Tweening;
  using Other.UISupport;
  using UnityEngine;

  [RequireComponent(typeof(CanvasGroup))]
  public class UIAlphaDecaying : MonoBehaviour {
    private CanvasGroup _widget;
    
    private Sequence _sequence;
    private Tween _fade;

    private void Awake() {
      _widget = GetComponent<CanvasGroup>();
      _widget.alpha = 0;
      // Starts fully transparent and inactive until it is shown.
      gameObject.Deactivate();
    }

    /// <summary>
    /// Shows the overlay, stronger for a bigger amount (half visible plus the amount in percent of
    /// full), and fades it out over a second.
    /// </summary>
    public void Act(float amount) {
      _fade.Kill();
      gameObject.Activate();
      _widget.alpha = Mathf.Clamp01(0.5f + amount / 100f);
      _fade = DOTween.To(() => _widget.alpha, x => _widget.alpha = x, 0f, 1f).OnComplete(() => gameObject.Deactivate());
    }
  }
}
