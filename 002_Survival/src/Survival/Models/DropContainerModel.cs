/*
 * Serializable data for one drop container: an opened part with a weighted loot table and common
 * and special draw counts, and a closed part listing ingredients with counts. GetEntries splits
 * the table by the Special flag and rolls how many draws each group gets. It then runs a weighted
 * draw without replacement for each group and returns the common picks followed by the special
 * ones. Entries whose Uid is "Trash" carry weight but are never returned.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Models
{
    [Serializable]
    public class DropContainerModel
    {
        [Serializable]
        public class ContainerOpened
        {
            public string Icon;
            /// <summary>
            /// Common draws default to exactly one. Special draws default to none, because both
            /// special bounds default to zero.
            /// </summary>
            public int MinCommon = 1;
            public int MaxCommon = 1;
            public int MinSpecial;
            public int MaxSpecial;
            public List<ItemEntry> Items;

            public List<ItemEntry> GetEntries()
            {
                // Fresh lists, so SetEntries removing drawn entries never changes the serialized
                // Items.
                var commonItems = new List<ItemEntry>();
                var specialItems = new List<ItemEntry>();

                foreach (var item in Items)
                {
                    if (item.Special)
                        specialItems.Add(item);
                    else
                        commonItems.Add(item);
                }

                // The int overload of Range excludes its upper bound, hence the +1: MinCommon 1
                // and MaxCommon 3 give 1, 2 or 3 draws.
                var commonAttempts = UnityEngine.Random.Range(MinCommon, MaxCommon + 1);
                var outputCommonItems = SetEntries(commonItems, commonAttempts);

                var specialAttempts = UnityEngine.Random.Range(MinSpecial, MaxSpecial + 1);
                var outputSpecialItems = SetEntries(specialItems, specialAttempts);

                var resultItems = new List<ItemEntry>();
                resultItems.AddRange(outputCommonItems);
                resultItems.AddRange(outputSpecialItems);

                return resultItems;
            }
            
            /// <summary>
            /// Roulette-wheel draw: rand falls in [0, total], and the entry whose span
            /// [accumulated, accumulated + Chance) holds it is picked and removed, so no entry is
            /// returned twice. Example with A 2, B 3, Trash 5 (total 10): rand 4 passes A's span
            /// 0–2 and lands in B's span 2–5, so B is drawn. A hit on Trash spends no attempt and
            /// the loop draws again.
            /// </summary>
            private ItemEntry[] SetEntries(List<ItemEntry> items, int attempts)
            {
                var total = 0f;
                var drawn = 0;
                // The array is sized by attempts. If the pool runs out first, it is cut to the
                // draws made.
                var entries = new ItemEntry[attempts];
                
                for (int i = 0, lenght = items.Count; i < lenght; i++)
                {
                    total += items[i].Chance;
                }

                if (items.Count > 0)
                {
                    // Ends when every attempt is used or when only Trash entries are left in the
                    // pool.
                    while (attempts > 0 && items.Exists(x => x.Uid != "Trash"))
                    {
                        var rand = UnityEngine.Random.Range(0, total);
                        var accumulated = 0f;

                        for (int i = 0, length = items.Count; i < length; i++)
                        {
                            if (rand >= accumulated && rand < accumulated + items[i].Chance)
                            {
                                if (items[i].Uid == "Trash") break;

                                entries[drawn] = items[i];
                                items.RemoveAt(i);
                                attempts--;
                                drawn++;
                                break;
                            }

                            accumulated += items[i].Chance;
                        }
                    }
                }
                
                Array.Resize(ref entries, drawn);
                return entries;
            }
        }

        /// <summary>
        /// Ingredients are matched to items by Name when a Container is built.
        /// </summary>
        [Serializable]
        public class ContainerClosed
        {
            [Serializable]
            public class Ingredient
            {
                public string Name;
                public int Count;
            }

            public string Uid;
            public bool IsAvailable;
            public List<Ingredient> Items;
        }
        
        public string Uid;
        public bool IsAvailable;
        public string Name;
        public ContainerOpened OpenedContainer;
        public ContainerClosed ClosedContainer;
    }
}
