/*
 * Holds per-island enemy settings in a downloadable asset. Each EnemyOnIsland row names an
 * archipelago and an island. Get finds the row for an Index by comparing both numbers and returns
 * null when no row matches.
 */
using System;
using System.Collections.Generic;
using Survival.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace.Survival.Islands.Data
{
    [Serializable]
    public class EnemyOnIsland
    {
        public int    Archipelago;
        public int    Island;
        public int    EnemyCount;
        public string EnemyUid;
        public int    EnemyLevel;

        /// <summary>
        /// Joins the two numbers with a dot, e.g. archipelago 2 and island 5 give "2.5", the same
        /// form as Index.GetUid.
        /// </summary>
        public string Uid => Archipelago + "." + Island;
    }

    [CreateAssetMenu(menuName = "Islands/EnemyOnIslands", fileName = "EnemyOnIslands")]
    public class EnemyOnIslands : DownloadableScriptableObject
    {
        [FormerlySerializedAs("_eoi")]
        [SerializeField]
        private List<EnemyOnIsland> _eoi;

        public EnemyOnIsland Get(Index index)
        {
            return _eoi.Find(e => e.Archipelago == index.Arcipelago && e.Island == index.Island);
        }

        public override void Clear()
        {
            _eoi.Clear();
        }
    }
}
