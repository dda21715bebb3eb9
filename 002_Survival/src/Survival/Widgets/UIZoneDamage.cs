/*
 * Shows a directional damage indicator. The player's forward vector and the direction to the
 * damage source are flattened onto the XZ plane and the angle between them is measured. Up to 45°
 * shows the front overlay, up to 135° the left or right overlay, and anything beyond that the back
 * overlay.
 */
namespace Survival.Widgets {
  using Acme.Gui.Signals;
  using Signals;
  using UnityEngine;
  using Zenject;

  public class UIZoneDamage : MonoBehaviour {
    [Inject] private Views.Movement _player;

    [SerializeField] private UIAlphaDecaying _zoneFront;
    [SerializeField] private UIAlphaDecaying _zoneBack;
    [SerializeField] private UIAlphaDecaying _zoneRight;
    [SerializeField] private UIAlphaDecaying _zoneLeft;

    private float _angle;
    private Vector3 _forward;
    private Vector3 _direction;

    public void Act(float amount, Vector3 source)
    {
      _forward = new Vector3(_player.transform.forward.x, 0, _player.transform.forward.z);

      // The vector is normalized before y is dropped, so it may be shorter than 1. Vector3.Angle
      // and the sign test depend only on its direction.
      _direction = (source - _player.transform.position).normalized;
      _direction.Set(_direction.x, 0, _direction.z);
      _angle = Vector3.Angle(_forward, _direction);

      if (_angle <= 45)
      {
        _zoneFront.Act(amount);
      }
      else if (_angle <= 135)
      {
        if (LeftOrRight(_direction, _forward) > 0) _zoneRight.Act(amount);
        else _zoneLeft.Act(amount);
      }
      else
      {
        _zoneBack.Act(amount);
      }
    }

    /// <summary>
    /// The sign of the y component of the cross product tells the side. With forward (0, 0, 1), a
    /// source direction of (1, 0, 0) gives 1 and the right overlay, while (-1, 0, 0) gives -1 and
    /// the left overlay.
    /// </summary>
    private static float LeftOrRight(Vector3 a, Vector3 b)
    {
      return a.x * b.z - a.z * b.x;
    }
  }
}
