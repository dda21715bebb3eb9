/*
 * Moves a boat to a target point with a DOTween tween lasting distance / Speed seconds with an
 * InSine ease; for example, 60 units at Speed 10 takes 6 seconds. While the tween runs, Update
 * keeps the player's movement position 0.75 above the boat. The scene's WaterMove, found once and
 * then cached, is pushed along the travel direction for the same time. Stop ends the tween and the
 * water push, and Pause and Resume pause and play the boat's tweens.
 */
using DefaultNamespace.Survival.Islands.View.Windows.View;
using DG.Tweening;
using Other;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View
{
    public class Boat : MonoBehaviour
    {
        public float Speed;
        private WaterMove _waterMove;
        [Inject]
        private global::Survival.Controllers.MovementController _movement;
        private bool _isSwim;
        private Vector3 _position;

        public void Swim(Vector3 position, float distance)
        {
            _isSwim = true;
            // Puts the player on the boat at once, before the first Update of the swim.
            _movement.SetPosition(gameObject.transform.position + new Vector3(0f, 0.75f, 0f));
            gameObject.transform.DOMove(position,  distance / Speed).SetEase(Ease.InSine).OnComplete(Stop);
            AccelerationWaterSpeed(position, distance);
            _position = position;
        }

        private void AccelerationWaterSpeed(Vector3 to, float distance)
        {
            if (!GetWater())
            {
                return;
            }

            // The water gets the travel direction scaled to length 1000, for the same duration as
            // the boat's tween.
            _waterMove.Move((to - transform.position).normalized * 1000f, distance / Speed);
        }

         private bool GetWater()
        {
            if (_waterMove == null)
            {
                _waterMove = FindObjectOfType<WaterMove>();
            }
            return _waterMove != null;
        }

        public void Stop()
        {
            _isSwim = false;
            gameObject.transform.DOKill();
            if (GetWater())
            {
                _waterMove.Stop();
            }
        }

        public void Pause()
        {
            gameObject.transform.DOPause();
        }

        public void Resume()
        {
            gameObject.transform.DOPlay();
        }

        private void Update()
        {
            if (!_isSwim)
            {
                return;
            }

            _movement.SetPosition(gameObject.transform.position + new Vector3(0f, 0.75f, 0f));
        }
    }
}
