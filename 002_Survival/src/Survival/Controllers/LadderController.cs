/*
 * Tells the player's Movement component when it enters or leaves this ladder's trigger collider,
 * passing the ladder object so the player knows which ladder it is on.
 */
using UnityEngine;
using Survival.Views;

namespace Survival.Controllers
{
    public class LadderController : MonoBehaviour
    {
        // Управление в игре по лестнице
        private Movement _player;

        private void OnTriggerEnter(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                _player = other.GetComponent<Movement>(); 
                _player.EnterLadder(gameObject);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            if (other.CompareTag("Player"))
            {
                _player = other.GetComponent<Movement>(); 
                _player.ExitLadder(gameObject);
            }
        }

        private void OnDestroy()
        {
            // Unity's bool check skips a destroyed player; otherwise the last player seen is
            // detached so it is not left on a ladder that no longer exists.
            if (_player)
            {
                _player.ExitLadder(gameObject);
            }
        }
    }
}
