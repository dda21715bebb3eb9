/*
 * Finds the object under the screen centre by casting from the main camera. It returns a component
 * of the requested type from whatever collider is hit.
 */
using UnityEngine;

namespace Survival.Helpers
{
    public class Caster
    {
        private readonly Camera  _camera;
        private Vector3 _screenCenter = new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f);

        public Caster()
        {
            // Camera.main is read once, so casts always use the camera tagged MainCamera when the
            // Caster was constructed.
            _camera = Camera.main;
        }

        public T SphereCast<T>(float distance, LayerMask mask) where T : Object
        {
            var ray = _camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));

            // A sphere of radius 0.5 first probes half the distance, then a ray checks the full
            // distance; with distance 4 the sphere reaches 2 units and the ray reaches 4. A hit
            // without a T component yields null, and no hit yields default.
            return Physics.SphereCast(ray, 0.5f, out var hit, distance * 0.5f, mask) ||
                   Physics.Raycast(ray, out hit, distance, mask)
                ? hit.collider.GetComponent<T>()
                : default;
        }
        
        public T Cast<T>(float distance, LayerMask mask) where T : Object
        {
            var ray = _camera.ScreenPointToRay(new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0f));

            return Physics.Raycast(ray, out var hit, distance, mask)
                ? hit.collider.GetComponent<T>()
                : default;
        }
    }
}
