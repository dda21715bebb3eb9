/*
 * Serializable state of one island: its Index, type, distance, world position, availability, timer
 * id, and the enemies, drop containers and trash placed on it. GetDescription maps the island type
 * to a fixed text key and logs an error for any type without a case.
 */
using System.Collections.Generic;
using DefaultNamespace.Survival;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [System.Serializable]
    public class IslandModel
    {
        
        public Index Index;
        
        public string              id;
        public IslandTypes    IslandType;
        public float               Distance;
        public Vector3             Position;
        public List<Enemy>         Enemies;
        public List<DropContainersForIsland> Containers;
        public bool                Available;
        public int                 TimerId;
        public List<TrashForIsland> Trash;
        
        /// <summary>
        /// Starts with empty Enemies, Containers and Trash lists and with Available set to false.
        /// The constructor does not set id or TimerId, so they stay null and 0 until they are
        /// assigned.
        /// </summary>
        public IslandModel(IslandTypes islandType, Index index, float distance, Vector3 position)
        {
            Index      = index;
            IslandType  = islandType;
            Distance    = distance;
            Position    = position;
            Enemies     = new List<Enemy>();
            Containers  = new List<DropContainersForIsland>();
            Trash       = new List<TrashForIsland>();
            Available   = false;
        }

        public string GetDescription()
        {
            // Each Sandbank type maps to "Otmel" plus its number, and each Container type maps to
            // "Container" plus its number; the plain Sandbank and Container types map to number 1.
            switch (IslandType)
            {
                case IslandTypes.Sandbank:
                    return "Otmel1";

                case IslandTypes.Sandbank2:
                    return "Otmel2";

                case IslandTypes.Sandbank3:
                    return "Otmel3";

                case IslandTypes.Sandbank4:
                    return "Otmel4";

                case IslandTypes.Sandbank5:
                    return "Otmel5";
                
                case IslandTypes.Sandbank6:
                    return "Otmel6";
                
                case IslandTypes.Sandbank7:
                    return "Otmel7";
                
                case IslandTypes.Sandbank8:
                    return "Otmel8";
                
                case IslandTypes.Sandbank9:
                    return "Otmel9";
                
                case IslandTypes.Sandbank10:
                    return "Otmel10";

                case IslandTypes.Container:
                    return "Container1";

                case IslandTypes.Container2:
                    return "Container2";

                case IslandTypes.Container3:
                    return "Container3";

                // A type without a case logs an error and returns an empty string instead of
                // throwing.
                default:
                    Debug.LogError("Не определен тип острова!");
                    return string.Empty;
            }
        }
    }
}
