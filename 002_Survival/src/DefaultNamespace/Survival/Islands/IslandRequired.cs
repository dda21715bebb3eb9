/*
 * Holds per-island requirement lists in a downloadable asset. GetRequirements returns the
 * IslandRequiredModel whose archipelago and island match the Index, or null when none does. Clear
 * empties the list.
 */
using System.Collections.Generic;
using Survival.Models;
using Things.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Islands/IslandRequired", fileName = "IslandRequired")]
    public class IslandRequired : DownloadableScriptableObject
    {
        [SerializeField] public Items items;
        [FormerlySerializedAs("_requirements")]
        [SerializeField] private List<IslandRequiredModel> _requirements;

        public IslandRequiredModel GetRequirements(Index index)
        {
            // List.Find returns the first match, so if an archipelago and island pair appears
            // twice, the later row is never returned.
            return _requirements.Find(r => r.Archipelago == index.Arcipelago && r.Island == index.Island);
        }

        public override void Clear()
        {
            _requirements.Clear();
        }
    }
    
    [System.Serializable]
    public class IslandRequiredModel
    {
        public int                 Archipelago;
        public int                 Island;
        public List<Requirement>   Items;

        [System.Serializable]
        public class Requirement
        {
            /// <summary>
            /// Each requirement names an item Uid, a Count and a Constructions flag.
            /// </summary>
            public string Uid;
            public int    Count;
            public bool   Constructions;
        }
    }
}
