/*
 * Asset that maps trash uids to prefabs. Get returns the prefab of the single entry with that uid.
 * When no entry or several entries match, Single throws; the error is logged and the first entry's
 * prefab is returned instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Settings/IslandTrash", fileName = "IslandTrash")]
    public class TrashPrefabs : ScriptableObject
    {
        [SerializeField] private List<UITrash> Prefabs;

        public GameObject Get(string uid)
        {
            try
            {
                return Prefabs.Single(x => x.Uid.Equals(uid)).Prefab;
            }
            catch (Exception e)
            {
                D.Plain("Добавьте префаб элемента острова " + uid + " в файл Settings/IslandTrasj");
                Debug.LogError(e.Message);
                return Prefabs[0].Prefab;
            }
        }

        [Serializable]
        private class UITrash
        {
            public string Uid;
            public GameObject Prefab;
        }
    }
}
