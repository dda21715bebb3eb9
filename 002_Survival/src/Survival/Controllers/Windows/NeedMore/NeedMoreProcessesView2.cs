/*
 * Variant of the no-free-slots view that adds one NeedMoreIcon per purchased slot under a
 * container. Set rebuilds the icons, and SetTimers writes the countdowns that
 * NeedMoreProcessesManager2 computes each step. The day words passed to Set are kept for
 * formatting countdowns longer than a day.
 */
using System.Collections.Generic;
using Acme.Localization.Controllers;
using Survival.Controllers.Processes.Windows.BuyMore;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Survival.Controllers.Windows.NeedMore
{
    public class NeedMoreProcessesView2 : NeedMoreProcessesView
    {
        [SerializeField] private Transform _icons;
        [SerializeField] private NeedMoreIcon _prefab;


        private string[] _days;
        private List<NeedMoreIcon> _list = new List<NeedMoreIcon>();
        /// <summary>
        /// Old icons are destroyed before new ones are made, so repeated calls do not stack. data
        /// and time must be in the same order and time at least as long as data.
        /// </summary>
        public void Set(List<ProcessesManager.PurchasedProcesses> data, string[] hours, string[] days, int[] time)
        {
            _days = days;
            ClearList();
            for (int i = 0; i < data.Count; i++)
            {
                var icon = Object.Instantiate(_prefab, _icons, false);
                icon.Set(data[i].Id, time[i], hours, days);
                _list.Add(icon);
            }
        }

        /// <summary>
        /// Out-of-range indexes and already-missing entries are ignored.
        /// </summary>
        public void RemoveTimer(int index)
        {
            if(index < 0 || index >= _list.Count || _list[index] == null) return;
            Object.Destroy(_list[index].gameObject);
            _list.RemoveAt(index);
        }
        
        private void ClearList()
        {
            foreach (var icon in _list)
            {
                Object.Destroy(icon.gameObject);
            }
            _list.Clear();
        }

        /// <summary>
        /// remainingTime must have at least one entry per icon.
        /// </summary>
        public void SetTimers(float[] remainingTime)
        {
            for (int i = 0; i < _list.Count; i++)
            {
                _list[i].SetTimer(CreateStringFromTime(remainingTime[i]));
            }
        }

        private string CreateStringFromTime(float time)
        {
            // Fractions of a second are dropped by the cast.
            int timeInt = (int) time;
            // Under a day, it prints hours, minutes and seconds. For example, 3725.9 gives 3725,
            // which gives "01:02:05".
            if (time < 86400)
            {
                int hours = timeInt / 3600;
                int min = (timeInt % 3600) / 60;
                int sec = (timeInt % 3600) % 60;
                return $"{hours.ToString("D2")}:{min.ToString("D2")}:{sec.ToString("D2")}";
            }
            else
            {
                // From one day up, it prints whole days only. For example, 172800 gives "2 " plus
                // _days[1], and three or more days use _days[2].
                int day = timeInt / 86400;
                if (day == 1) return $"{day} {_days[0]}";
                if (day == 2) return $"{day} {_days[1]}";
                return $"{day} {_days[2]}";
            }
        }
    }
}
