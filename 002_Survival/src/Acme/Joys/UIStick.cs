/*
 * A virtual on-screen joystick. Pointer down starts a drag. Each drag event converts the pointer
 * position into the touch area's local space, clamps it to a circle of _radius, moves the stick
 * graphic there and stores the offset scaled to the range -1..1 in _move. While dragging, Update
 * sends _move to the X and Y callbacks registered through Listen on every frame. Pointer up or
 * StopMove re-centres the stick and sends a single (0, 0).
 */
namespace Acme.Joys {
  using Interfaces;
  using System;
  using UnityEngine;
  using UnityEngine.EventSystems;
  using Helpers;

  public class UIStick : MonoBehaviour, IJoypad, IDragHandler, IPointerDownHandler, IPointerUpHandler {
    [SerializeField] private CanvasGroup _touchObject;
    private RectTransform _touchTransform;
    [SerializeField] private Transform _stick;
    public event Action OnTouch;
    
    [SerializeField] private GameObject _tutorElements;
    private Action<float> _axisX;
    private Action<float> _axisY;
    private Vector3 _min;
    private Vector3 _max;
    [SerializeField] private float _radius = 80;
    private Vector3 _offset;
    
    private PointerEventData _eventData;
    private Vector2 _touchPosition;
    private bool _drag;
    private Vector2 _move;

    #region MonoBehaviour
    private void Awake() {
      _touchTransform = (RectTransform)_touchObject.transform;
      _min.Set(-_radius, -_radius, 0);
      _max.Set(_radius, _radius, 0);
      _stick.localPosition = Vector3.zero;
    }
    
    #endregion //MonoBehaviour
    
    #region IJoypad
    
    public void Listen(Action<float> X, Action<float> Y) {
      _axisX = X;
      _axisY = Y;
    }

    public void Unlisten() {
      _axisX = null;
      _axisY = null;
    }

    /// <summary>
    /// Values are pushed every frame during a drag, not only on drag events, so listeners keep
    /// receiving the held direction while the finger stays still.
    /// </summary>
    private void Update() {
      if(_drag) {
        Notify(_move.x, _move.y);
      }
    }

    private void Notify(float x, float y)
    {
      if (_axisX != null) _axisX(x);
      if (_axisY != null) _axisY(y);
    }

    public void OnPointerDown(PointerEventData eventData) {
      // Hiding the tutorial elements and dimming the touch area to half alpha happen only when
      // OnTouch has at least one subscriber.
      if(OnTouch != null) {
        OnTouch.Invoke();
        _tutorElements.Deactivate();
        _touchObject.alpha = 0.5f;
      }

      _stick.localPosition = Vector3.zero;
      _drag = true;
    }

    public void OnDrag(PointerEventData eventData) {
      
      // The offset is measured from the touch area's pivot in its local units, the same space as
      // _radius.
      var runtimePos = _touchTransform.InverseTransformPoint(eventData.position);

      // With _radius 80, a local point (40, 30) has magnitude 50, so the stick sits there and
      // _move is (0.5, 0.375). A point (120, 160) has magnitude 200, so it is clamped to (48, 64)
      // on the rim and _move is (0.6, 0.8).
      if(runtimePos.magnitude < _radius) {
        _stick.localPosition = runtimePos;
        _move = runtimePos / _radius;
      }
      else {
        var touchPosition = (runtimePos / runtimePos.magnitude) * _radius;
        _stick.localPosition = touchPosition;
        _move = touchPosition / _radius;
      }
    }

    public void OnPointerUp(PointerEventData eventData) {
      StopMove();
    }

    /// <summary>
    /// Once _drag is false, Update stops notifying. The explicit (0, 0) therefore keeps listeners
    /// from holding the last direction.
    /// </summary>
    public void StopMove() {
      _drag = false;
      _move = Vector2.zero;
      _stick.localPosition = Vector3.zero;
      Notify(0, 0);
    }
    #endregion //IJoypad
  }
}
