/*
 * Pans the map view every frame from joystick input, moving relative to the Dummy transform.
 */
using Acme.Joys;
using Survival.Map;
using Survival.Views;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    // Контроллер пана карты
    public class MapPanController :  ITickable
    {
        public MapPanController(MapPanView view, JoysPlayerSettings playerSettings, Dummy dummy)
        {
            _view = view;
            _player = playerSettings.Joys;
            _dummy = dummy;
        }

        private readonly Acme.Joys.JoysPlayer _player;
        private readonly Survival.Map.Dummy _dummy;
        private readonly MapPanView _view; // Вид пана карты

        /// <summary>
        /// Reports that panning is never paused.
        /// </summary>
        public bool IsPaused => false;

        public void Step()
        {
            // Pitch drives the x axis and Yaw the z axis; y stays 0.
            _view.Move(new Vector3(_player.Pitch.Value, 0f, _player.Yaw.Value), _dummy.transform);
        }

        public void Tick()
        {
            Step();
        }
    }
}
