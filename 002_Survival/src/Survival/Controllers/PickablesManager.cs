/*
 * Credits the contents of a pickable to the player. Each ordinary entry is sent through AddItem,
 * which InventoryObserver stores, and counted in statistics, while special entries are only
 * logged. Pickables are looked up in Pickables first and then in the item generator, and
 * experience is awarded on request.
 */
using Survival.Models;
using Survival.Signals;
using Statistics.Signals;
using UnityEngine;

namespace Survival.Controllers
{
    public class PickablesManager
    {
        private readonly ItemGenerator _generator;
        private readonly Pickables _pickables;
        private readonly AddItem _addItem;
        private readonly StatisticsAdd _statisticsAdd;
        private readonly AddExpirience _addExpirience;

        public PickablesManager(
            ItemGenerator generator, 
            Pickables pickables, 
            AddItem addItem, 
            StatisticsAdd statisticsAdd, 
            AddExpirience addExpirience)
        {
            _generator = generator;
            _pickables = pickables;
            _addItem = addItem;
            _statisticsAdd = statisticsAdd;
            _addExpirience = addExpirience;
        }

        public IPickable Get(string uid)
        {
            // The generator is asked only when Pickables has no entry for the uid.
            return _pickables.Get(uid) ?? _generator.Get(uid);
        }
        
        public void Take(string uid, bool isExp)
        {
            IPickable pickable = Get(uid);
            int sum = 0;
            
            foreach (IItemEntry item in pickable.GetEntries())
            {
                // Trash entries are neither added nor counted, and special entries are only
                // logged.
                if (!item.Special && item.Uid != "Trash")
                {
                    int count = item.Count;
                    sum += count;
                    _addItem.Fire(item.Uid, count);
                    _statisticsAdd.Fire("resource.collected." + item.Uid, count);
                    continue;
                }

                if (item.Special)
                {
                    AddSpecial(item);
                }
            }

            if (isExp)
            {
                // Awarding experience requires a PickableRandom, and any other type makes this
                // cast throw. Example: three items give 30 experience, and none is given unless
                // IsAvailable.
                var pickableRandom = (PickableRandom) pickable;
                if (pickableRandom.IsAvailable)
                {
                    int exp = 10 * pickableRandom.Items.Count;
                    _addExpirience.Fire(exp);
                }
            }

            // Total of the ordinary counts, reported even when it is 0.
            _statisticsAdd.Fire("resource.collected.all", sum);
        }

        private void AddSpecial(IItemEntry item)
        {
            Debug.Log("Собран специальный предмет " + item.Uid + " в количестве " + item.Count);
        }
    }
}
