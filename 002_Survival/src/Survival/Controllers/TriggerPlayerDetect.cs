using UnityEngine;

namespace Survival.Controllers
{
    /// <summary>
    /// Forwards the Player tag entering and leaving this trigger to an IPlayerDetect component on
    /// _object.
    /// </summary>
    public class TriggerPlayerDetect : MonoBehaviour
    {
        [SerializeField] GameObject _object;
       IPlayerDetect _detect;
        // Start is called before the first frame update
        void Start()
        {
            _detect = _object.GetComponent<IPlayerDetect>();
        }

        private void OnTriggerEnter(Collider other)
        {
            if (other == null) return;
            // The trigger can fire before Start has run, so the lookup is done here when needed.
            if(_detect == null) Start();
            if (_detect == null) return;
            if (other.CompareTag("Player"))
            {
                _detect.PlayerDetect(true);
            }
        }

        private void OnTriggerExit(Collider other)
        {
            // As on enter, an _object without IPlayerDetect is told nothing.
            if (_detect == null) return;
            if (other.CompareTag("Player"))
            {
                _detect.PlayerDetect(false);
            }
        }
    }
}
