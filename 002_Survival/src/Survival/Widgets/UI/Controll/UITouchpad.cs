/*
 * A touchpad that reports drag speed rather than position. OnDrag keeps the latest pointer event,
 * and LateUpdate sends that event's per-frame delta, scaled by 0.1 and by _sens, to the X and Y
 * callbacks every frame. Zero is sent when no drag is held. End of drag, StopMove and loss of
 * application focus all clear the stored event.
 */
using Acme.Interfaces;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Survival.Widgets.UI.Controll {

  public class UITouchpad : MonoBehaviour, IJoypad, IDragHandler, IEndDragHandler {    

    private Action<float> _axisX;
    private Action<float> _axisY;
    private PointerEventData _eventData;
    private float _sens = 0.3f;

    public Action OnTouch;

    public void Listen(Action<float> X, Action<float> Y) {
      _axisX = X;
      _axisY = Y;
    }

    public void Unlisten() {
      _axisX = null;
      _axisY = null;
    }

    public void OnActivityPresed(PointerEventData eventData, float sens)
    {
      if(OnTouch != null) OnTouch();
      // Passing a null event resets sensitivity to 1 and stops movement. Otherwise the given sens
      // is used from then on.
      _sens = eventData != null ? sens : 1;
      _eventData = eventData;

    }

    private void LateUpdate()
    {
      if (_eventData != null)
      {
        // With a delta of (20, -10) and _sens 0.3, listeners receive (0.6, -0.3).
        Notify(_eventData.delta.x * 0.1f, _eventData.delta.y * 0.1f);
      }
      else
      {
        Notify(0, 0);
      }
    }

    private void Notify(float x, float y)
    {
      if (_axisX != null) _axisX(x * _sens);
      if (_axisY != null) _axisY(y * _sens);
    }

    public void StopMove()
    {
      _eventData = null;
      Notify(0, 0);
    }

    public void OnDrag(PointerEventData eventData)
    {
      _eventData = eventData;
    }

    public void OnEndDrag(PointerEventData eventData)
    {
      _eventData = null;
    }
    
    /// <summary>
    /// Stopping on focus loss keeps a drag cut off by the app switch from being replayed each
    /// frame.
    /// </summary>
    private void OnApplicationFocus(bool hasFocus) {
      if(!hasFocus)
        StopMove();
    }
  }
}
