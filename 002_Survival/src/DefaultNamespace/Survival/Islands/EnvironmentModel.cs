/*
 * Exposes the spawn points of an island environment, grouped into four Transform arrays set in the
 * inspector. Each GetPlaceFor method returns the slot at the given index, or the component's own
 * transform when the index is negative or past the end. The GetMax methods report how many slots
 * each group has.
 */
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    public class EnvironmentModel : MonoBehaviour
    {
        [SerializeField] private Transform[] _placesForDropContainers;
        [SerializeField] private Transform[] _placesForEnemy;
        [SerializeField] private Transform[] _placesForTrash;
        [SerializeField] private Transform[] _placesForResources;

        public Transform GetPlaceForDropContainer(int place)
            => place >= 0 && place < _placesForDropContainers.Length ? _placesForDropContainers[place] : transform;

        public Transform GetPlaceForEnemy(int place)
            => place >= 0 && place < _placesForEnemy.Length ? _placesForEnemy[place] : transform;

        public Transform GetPlaceForTrash(int place)
            => place >= 0 && place < _placesForTrash.Length ? _placesForTrash[place] : transform;
        
        public Transform GetPlaceForResources(int place)
            => place >= 0 && place < _placesForResources.Length ? _placesForResources[place] : transform;

        public int GetMaxTrashPlaces() => _placesForTrash.Length;
        public int GetMaxEnemyPlaces() => _placesForEnemy.Length;
        public int GetMaxDropPlaces() => _placesForDropContainers.Length;
        /// <summary>
        /// Only this count treats an unassigned array as zero slots.
        /// </summary>
        public int GetMaxResourcesPlaces() => _placesForResources == null ? 0 : _placesForResources.Length;
    }
}
