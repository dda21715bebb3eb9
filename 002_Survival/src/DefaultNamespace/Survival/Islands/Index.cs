/*
 * Identifies an island by archipelago and island number, with up to 16 islands per archipelago;
 * (0, 0) marks the tutorial, and GetUid yields the "archipelago.island" key.
 */
using System;

namespace DefaultNamespace.Survival.Islands
{
    [Serializable]
    public struct Index
    {
        public int                 Arcipelago;
        public int                 Island;
        [NonSerialized] public const int MAX_ISLANDS_IN_ARCIPELAGO = 16;

        public Index(int arcipelago, int island)
        {
            Arcipelago = arcipelago;
            // Island numbers above 16 are clamped to 16, so (1, 20) becomes (1, 16); zero and
            // negative numbers pass unchanged.
            Island     = OverIslands(island) ? Index.MAX_ISLANDS_IN_ARCIPELAGO : island;
        }

        public Index(int index)
        {
            // Maps a zero-based flat index to one-based numbers: index 5 gives (1, 6) and index 17
            // gives (2, 2).
            Arcipelago = 1 + index / MAX_ISLANDS_IN_ARCIPELAGO;
            Island = 1 + index % MAX_ISLANDS_IN_ARCIPELAGO;
        }

        public static Index GetTutorial()
        {
            return new Index(0, 0);
        }
        
        public bool IsTutorial()
        {
            // Uses the struct's field-by-field equality, so only Arcipelago 0 with Island 0 counts
            // as the tutorial.
            return Equals(GetTutorial());
        }

        public string GetUid() => Arcipelago + "." + Island;

        private static bool OverIslands(int island)
        {
            return island > Index.MAX_ISLANDS_IN_ARCIPELAGO;
        }
    }
}
