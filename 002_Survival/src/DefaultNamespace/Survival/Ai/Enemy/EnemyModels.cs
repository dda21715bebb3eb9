/*
 * Keeps a serialized list of enemy stat entries in an asset and returns the entry whose uid
 * matches. EnemyModel is the serializable stat record, and its Clone gives an independent copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Survival.Models;
using UnityEngine;
using UnityEngine.Serialization;

namespace DefaultNamespace.Survival.Ai.Enemy
{
  [CreateAssetMenu(menuName = "Enemy/EnemyDescriptions", fileName = "EnemyDescriptions")]
    public class EnemyModels : DownloadableScriptableObject
    {
        [FormerlySerializedAs("_enemies")] [SerializeField] private List<EnemyModel> _enemies;

        /// <summary>
        /// Returns null when no entry has the uid, and throws if two entries share it.
        /// </summary>
        public EnemyModel Get(string uid)
        {
            return _enemies.SingleOrDefault(f => f.Uid == uid);
        }

        /// <summary>
        /// Empties the list, so every Get afterwards returns null.
        /// </summary>
        public override void Clear()
        {
            _enemies.Clear();
        }
    }

    [Serializable]
    public class EnemyModel
    {
        public string Uid;
        public string Icon;
        public int Level;
        public float MovementSpeed;
        public float MaxHP;
        public float MinDamage;
        public float MaxDamage;
        public float Armor;
        public float AttackSpeed;
        public float AttackRange;
        public int Exp;
        public string ContainerId;

        /// <summary>
        /// Copies all twelve fields one by one. Strings are immutable, so the copy shares nothing
        /// that can change.
        /// </summary>
        public EnemyModel Clone()
        {
            return new EnemyModel()
            {
                Uid = Uid,
                Icon = Icon,
                Level = Level,
                MovementSpeed = MovementSpeed,
                MaxHP = MaxHP,
                MinDamage = MinDamage,
                MaxDamage = MaxDamage,
                Armor = Armor,
                AttackSpeed = AttackSpeed,
                AttackRange = AttackRange,
                Exp = Exp,
                ContainerId = ContainerId
            };
        }
    }
}
