/*
 * Maps an enemy uid to its UI prefab through a list held in an asset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    [CreateAssetMenu(menuName = "Enemy/UI", fileName = "UI")]
    public class UIModelEnemy : ScriptableObject
    {
        [SerializeField] List<UIModelsPrefab> EnemyPrefabs;

        /// <summary>
        /// Single throws on a missing or duplicated uid. The catch logs the uid and the error and
        /// falls back to the first entry, which itself throws if the list is empty.
        /// </summary>
        public GameObject Get(string uid)
        {
            try
            {
                return EnemyPrefabs.Single(x => x.Uid.Equals(uid)).Prefab;
            }
            catch (Exception e)
            {
                D.Plain("Добавьте префаб врага " + uid + " в файл Settings/AI/UI");
                Debug.LogError(e.Message);
                return EnemyPrefabs[0].Prefab;
            }
        }

        [Serializable]
        class UIModelsPrefab
        {
            public string Uid;
            public GameObject Prefab;
        }
    }
}
