/*
 * Simulates a cast fishing line: a LineRenderer joins the rod's tag object to this lure. While
 * flying, Update moves the lure along a ballistic path and raycasts each step. Drop starts a
 * flight from the rod pointing along the camera. Listen supplies the callbacks that a landing
 * calls: one for a surface tagged Water and one for any other hit. Start hides the object, so the
 * lure only appears after Drop, and Disable hides it and collapses the line.
 */
using Survival.Components.Tags;
using UnityEngine;


namespace Survival.Drawers {
    public class FishingDrawer : MonoBehaviour {

        [SerializeField]
        private LineRenderer _line;
        [SerializeField]
        private float _speed;
        [SerializeField]
        private float _gravity;

        private Transform _camera;
        private Transform _startPosition;
        private Vector3 _velocity;
        private Vector3 _position;
        private Vector3 _previous;
        private RaycastHit _hit;
        private bool _flying;
        private System.Action _onCollide;
		private System.Action _onMiss;
        private int _peckCount;

        private void Start() {
            _startPosition = FindObjectOfType<FishingRodTag>().transform;
            _camera = Camera.main.transform;
            gameObject.SetActive(false);
        }


        private void Update()
        {
            _line.SetPosition(0, _startPosition.position);
            _line.SetPosition(1, transform.position);

            if (_flying) {

                // Euler integration: position moves by velocity times frame time, and gravity is
                // applied to velocity after the move.
                _position += _velocity * Time.deltaTime;

                var path = _position - _previous;
                var distance = path.magnitude;
                // Normalising divides by distance. The distance > 0 checks below keep a
                // zero-length step out of the raycast and LookRotation.
                path /= distance;

                // The ray covers the segment from last frame's position to this frame's position,
                // so a hit in between is caught even when the lure moves far in one frame.
                // Colliders on layer 29 are passed through. The first other hit stops the flight,
                // and both callbacks are invoked without a null check, so Listen must have set
                // them first.
                if (distance > 0 && Physics.Raycast(_previous, path, out _hit, distance) && _hit.collider.gameObject.layer != 29) {
                    _flying = false;
                    _position = _hit.point;
                    transform.position = _hit.point;
                    if (_hit.collider.CompareTag("Water")) {
                        _onCollide.Invoke();
                    }
                    else {
                        _onMiss.Invoke();
                    }
                }

                // After a hit, _position holds the hit point, so these lines leave the lure
                // resting there.
                _previous = transform.position;
                transform.position = _position;

                _velocity.y -= _gravity * Time.deltaTime;
                if (distance > 0) {
                    transform.rotation = Quaternion.LookRotation(path);
                }
            }
        }

        public void Drop() {
            _line.positionCount = 2;
            transform.position = _startPosition.transform.position;
            transform.rotation = _camera.transform.rotation;
            gameObject.SetActive(true);
            _position = transform.position;
            _previous = _position;
            // Launch velocity is half of _speed along the camera's forward direction; _speed 20
            // gives 10 units per second.
            _velocity = _speed * transform.TransformDirection(new Vector3(0, 0, 0.5f));
            _flying = true;
        }

        public void Disable() {
            gameObject.SetActive(false);
            _line.SetPosition(0, Vector3.zero);
            _line.SetPosition(1, Vector3.zero);
        }

        /// <summary>
        /// Replaces any earlier pair of callbacks; Unlisten clears them.
        /// </summary>
        public void Listen(System.Action onCollide, System.Action onMiss) {
            _onCollide = onCollide;
            _onMiss = onMiss;
        }

        public void Unlisten() {
            _onCollide = null;
            _onMiss = null;
        }
    }
}
