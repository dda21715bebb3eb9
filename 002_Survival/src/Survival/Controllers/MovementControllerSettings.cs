/*
 * Stores MovementController.Settings as a ScriptableObject asset, creatable from the Survival
 * asset menu, and exposes it read-only.
 */
using UnityEngine;

namespace Survival.Controllers
{
    [CreateAssetMenu(menuName = "Survival/MovementControllerSettings", fileName = "MovementControllerSettings")]
    public class MovementControllerSettings : ScriptableObject
    {
        [SerializeField] private MovementController.Settings _settings;

        public MovementController.Settings Settings => _settings;
    }
}
