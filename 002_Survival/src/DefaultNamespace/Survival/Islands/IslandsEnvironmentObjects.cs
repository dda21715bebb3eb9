/*
 * A settings asset for populating islands. For each island type it gives the maximum number of
 * drop, enemy and trash spawn places and which drop containers may appear. It also lists the
 * enemies, trash kinds and pickable resources available on any island. Lookups scan the inspector
 * arrays linearly and fall back to a default when a type has no entry.
 */
using System.Collections.Generic;
using System.Linq;
using Survival.Components;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Settings/Islands objects settings", fileName = "IslandsObjectSettings")]
    public class IslandsEnvironmentObjects : ScriptableObject
    {
        [Header("Максимальное кол-во мест спауна")]
        [SerializeField]private MaxPlaces[] _maxDropPlaces;
        [SerializeField]private MaxPlaces[] _maxEnemiesPlaces;
        [SerializeField]private MaxPlaces[] _maxTrashPlaces;

        [Header("Островная живность и окружение")]
        [SerializeField] private DropContainersObject[] _dropContainers;
        [SerializeField] private Enemy[] _enemy;
        [SerializeField] private Trashes[] _trashes;

        [SerializeField] private PickableComponent[] _resourcesOnIsland;
        
        /// <summary>
        /// Returns containers in the order of _dropContainers and skips entries that have no island
        /// list.
        /// </summary>
        public List<DropContainerComponent> GetAvailableDropContainers(IslandTypes island)
        {
            var list = new List<DropContainerComponent>();
            foreach (var t in _dropContainers)
            {
                if (t.AvailableForIslands == null)
                    continue;
                
                foreach (var k in t.AvailableForIslands)
                {
                    // Stops at the first matching type, so a container listed twice for the same
                    // island is still added only once.
                    if (k != island) continue;
                    list.Add(t.Container);
                    break;
                }
            }

            return list;
        }
        
        public int GetMaxDropPlacesForIsland(IslandTypes type)
        {
            // The first entry for the type wins; with no entry the limit is 1, so a type missing
            // from _maxDropPlaces still gets one place.
            var max = _maxDropPlaces.FirstOrDefault(x => x.ForIsland == type);
            return max == null ? 1 : max.MaxPlace;
        }
        
        public int GetMaxEnemiesPlacesForIsland(IslandTypes type)
        {
            var max = _maxEnemiesPlaces.FirstOrDefault(x => x.ForIsland == type);
            return max == null ? 1 : max.MaxPlace;
        }
        
        public int GetMaxTrashPlacesForIsland(IslandTypes type)
        {
            var max = _maxTrashPlaces.FirstOrDefault(x => x.ForIsland == type);
            return max == null ? 1 : max.MaxPlace;
        }

        /// <summary>
        /// ToList builds a new list, so callers can add or remove items without changing the
        /// asset's arrays.
        /// </summary>
        public List<Enemy> GetAvailableEnemies() => _enemy.ToList();
        
        public List<Trashes> GetAvailableTrash() => _trashes.ToList();
        public List<PickableComponent> GetResources() => _resourcesOnIsland.ToList();

        [System.Serializable]
        private class DropContainersObject
        {
            public DropContainerComponent        Container;
            public IslandTypes[] AvailableForIslands;
        }
        
        [System.Serializable]
        public class Trashes
        {
            public string Uid;
            public int Probability;
        }

        [System.Serializable]
        public class ResourceOnIsland
        {
            public string Uid;
            public GameObject Prefab;
        }
        
        [System.Serializable]
        private class MaxPlaces
        {
            /// <summary>
            /// Each entry sets the limit for one island type, and the lookups read only the first
            /// entry for a given ForIsland.
            /// </summary>
            public IslandTypes ForIsland;
            public int             MaxPlace;
        }
    }
}
