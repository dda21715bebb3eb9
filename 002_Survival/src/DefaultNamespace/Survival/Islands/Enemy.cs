/*
 * A serializable enemy entry holding a Uid, a TypeManager reference and a UniqueUid kept out of
 * the inspector.
 */
using DefaultNamespace.Survival.Ai.Enemy;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [System.Serializable]
    public class Enemy
    {
        public string                   Uid;
        public TypeManager              Type;
        [HideInInspector] public string UniqueUid;
    }
}
