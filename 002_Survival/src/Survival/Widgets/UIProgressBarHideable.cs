/*
 * A progress bar that fades in when its value leaves zero and fades out when the value returns to
 * zero. Changes smaller than 0.001 are ignored.
 */
namespace Survival.Widgets {
  using DG.Tweening;
  using Other.UISupport;
  using System;
  using UnityEngine;
  using UnityEngine.UI;

  public class UIProgressBarHideable : MonoBehaviour {

    [SerializeField] private CanvasGroup _container;
    [SerializeField] private Image _bar;

    private float _value;

    private void Start() {
      _container.alpha = 0;
    }

    public void Set(float value) {
      // Starting from 0, Set(0.4) fades the bar in over 0.35 s and Set(0.4005) is ignored. Set(0)
      // then stops running tweens and fades out over 0.2 s.
      if(Math.Abs(value - _value) < 0.001f) return;

      if(Math.Abs(value) < 0.001f) {
        // Tweens targeting the container are stopped first, so a fade-in still running cannot
        // override the fade-out.
        _container.DOKill();
        _container.DoAlpha(0, 0.2f);
      }
      else if(Math.Abs(_value) < 0.001f) {
        _container.DoAlpha(1, 0.35f);
      }

      _value = value;
      
      _bar.fillAmount = value;
    }
  }
}
