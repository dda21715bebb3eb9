/*
 * Holds the backpack upgrade table and answers queries about it: each StorageModel pairs a uid
 * with a list of Level entries (cell count and price), and the lookup methods find a model by uid
 * and then scan its levels. Next and CurrentLevel both find the first level whose Size is larger
 * than the current cell count. That level is treated as the next step, so they expect the levels
 * to be ordered by rising Size. They throw when no larger level exists.
 */
using UnityEngine;
using Survival.Controllers;
using System.Linq;
using System;


namespace Survival.Drag {
    [CreateAssetMenu(menuName = "Backpack/BackpackSettings", fileName = "BackpackSettings")]
    public class ExtendableBackpackSettings : ScriptableObject {

        [SerializeField]
        private StorageModel[] _models;

        public ExtendableBackpackSettings() {
        }

        /// <summary>
        /// Finds the model with First, which throws if no model has this uid, then returns the
        /// first level whose Size exceeds size. With levels (20, 0), (30, 100), (40, 250) and size
        /// 25, index 1 is chosen and the method returns nextSize 30 and nextCost 100. With a size
        /// of 40 or more it throws.
        /// </summary>
        public void Next(string uid, int size, out int nextSize, out int nextCost) {
            StorageModel model = _models.First(sm => sm.Uid == uid);
            int index = -1;
            for (int i = 0; i < model.Levels.Length; i++) {
                if (model.Levels[i].Size > size) {
                    index = i;
                    break;
                }
            }
            if (index == -1) {
                throw new Exception("Не найдена стоимость по текущему количеству ячеек");
            }
            nextSize = model.Levels[index].Size;
            nextCost = model.Levels[index].Cost;
        }

        public int MaxSize(string uid) {
            StorageModel model = _models.First(sm => sm.Uid == uid);
            // Takes the Size of the last level, so it is the maximum only when the levels are
            // listed in rising order.
            return model.Levels.Last().Size;
        }
        public int Maxlevel(string uid)
        {
            StorageModel model = _models.First(sm => sm.Uid == uid);
            // Returns the number of configured levels plus 2.
            return model.Levels.Length +2;
        }

        public int CurrentLevel(string uid, int size) {
            StorageModel model = _models.First(sm => sm.Uid == uid);
            int index = -1;
            for (int i = 0; i < model.Levels.Length; i++) {
                if (model.Levels[i].Size > size) {
                    index = i;
                    break;
                }
            }
            if (index == -1) {
                throw new Exception("Не найдена стоимость по текущему количеству ячеек");
            }

            // The same scan as Next, offset by 2. With levels sized 20, 30 and 40 and size 20, the
            // first larger level is 30 at index 1, so this returns 3.
            return index + 2;
        }
    }

    [Serializable]
    public class StorageModel{
        [SerializeField]
        private string _uid;
        [SerializeField]
        private Level[] _levels;


        public Level[] Levels {
            get { return _levels; }
        }

        public string Uid {
            get { return _uid; }
        }

        /// <summary>
        /// One upgrade step: the cell count reached and its price, both set in the inspector.
        /// </summary>
        [Serializable]
        public class Level
        {
            public int Size;
            public int Cost;
        }
    }
}
