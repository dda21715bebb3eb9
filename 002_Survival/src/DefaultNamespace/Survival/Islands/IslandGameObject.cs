/*
 * Marks an island prefab root and holds its PlayerPoint transform, which is set in the inspector.
 */
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    public class IslandGameObject : MonoBehaviour
    {
        public Transform PlayerPoint;
    }
}
