/*
 * Asset with the slot-purchase table and capacity bounds. Each timer entry is a duration, read as
 * seconds by the BuyMore labels, and a cost, where 0 marks a video offer. MaxStart is the starting
 * capacity and the floor it returns to, and MaxFinish is the cap on purchases.
 */
using UnityEngine;

namespace Survival.Controllers.Windows
{
    [CreateAssetMenu(menuName = "Settings/Processes", fileName = "Processes")]
    public class ProcessesSettings : ScriptableObject
    {
        [SerializeField] private ProcessTimer[] _timers;

        [SerializeField] private int _maxStart = 3;
        [SerializeField] private int _maxFinish = 6;

        public int MaxStart => _maxStart;
        public int MaxFinish => _maxFinish;

        /// <summary>
        /// The index is shared with the BuyMore buttons and with PurchasedProcesses.Id. An
        /// out-of-range index throws.
        /// </summary>
        public ProcessTimer GetTimer(int index)
        {
            return _timers[index];
        }

        /// <summary>
        /// Costs and times come back in _timers order, so entry i in each array belongs to the same
        /// offer.
        /// </summary>
        public int[] GetCosts()
        {
            int[] costs = new int[_timers.Length];
            for (int i = 0; i < _timers.Length; i++)
            {
                costs[i] = _timers[i].Cost;
            }

            return costs;
        }

        public int[] GetTimes()
        {
            int[] times = new int[_timers.Length];
            for (int i = 0; i < _timers.Length; i++)
            {
                times[i] = _timers[i].Time;
            }

            return times;
        }
        [System.Serializable]
        public class ProcessTimer
        {
            public int Time;
            public int Cost;
        }
    }
}
