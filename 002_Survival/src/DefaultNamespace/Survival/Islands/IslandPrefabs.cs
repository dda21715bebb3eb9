/*
 * Looks up presentation data for island types. The prefab and picture come from the single
 * _prefabs entry with that type. GetImages turns four trophy item ids into icon names through the
 * Items asset.
 */
using System.Linq;
using Things.Models;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [CreateAssetMenu(menuName = "Enemy/Islands", fileName = "Islands")]
    public class IslandPrefabs : ScriptableObject
    {
        [SerializeField] private Items _items;
        [SerializeField] private IslandPrefab[]   _prefabs;

        public IslandGameObject GetPrefab(IslandTypes type)
        {
            // SingleOrDefault throws if two entries share a type and yields null when no entry has
            // it; in that case null is returned.
            var data = _prefabs.SingleOrDefault(x => x.Type == type);
            return data != null ? data.Prefab : null;
        }

        public string[] GetImages(string[] trophies)
        {
            // The result always has four entries, and trophies must have at least four elements
            // because indices 0 to 3 are read.
            var      array = new string[4];

            for (int i = 0; i < array.Length; i++)
            {
                // A missing id and the "Trash" id both get the "unknown_cell_02" icon instead of
                // an item lookup.
                if (string.IsNullOrEmpty(trophies[i]) || trophies[i] == "Trash") array[i] = "unknown_cell_02";
                else array[i] = _items.Get(trophies[i]).Icon;
            }

            return array;
        }
        
        public string GetPicture(IslandTypes type)
        {
            var data = _prefabs.SingleOrDefault(x => x.Type == type);
            // Falls back to "otmel" when the type has no entry or its Picture is empty.
            return data == null || string.IsNullOrEmpty(data.Picture) ? "otmel" : data.Picture;
        }

        [System.Serializable]
        public class IslandPrefab
        {
            public IslandTypes       Type;
            public IslandGameObject Prefab;
            public string           Picture;
        }
    }
}
