/*
 * Records one trash item on an island by its uid and a spawn place index, which is kept out of the
 * inspector.
 */
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [System.Serializable]
    public class TrashForIsland
    {
        public string Uid;
        [HideInInspector] public int Place;
        
        public TrashForIsland(string uid, int place)
        {
            Uid = uid;
            Place = place;
        }
    }
}
