/*
 * Formats a duration in seconds into a label as a whole count of hours or days followed by a
 * localized unit word. The unit word is picked from three forms: one, two, and any other count.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Survival.Controllers.Processes.Windows.BuyMore
{
    [RequireComponent(typeof(Text))]
    public class BuyMorePrintTime : MonoBehaviour
    {
        private Text _text;

        private void Start()
        {
            _text = GetComponent<Text>();
        }

        public void Set(int timeInSeconds, string[] hours, string[] days)
        {
            // Set can be called before Unity runs Start on this component, so it fetches the Text
            // on demand.
            if(_text == null) Start();
            // Durations under one day are shown in whole hours, truncated. For example, 7200 gives
            // "2 " plus hours[1], and 1800 gives "0 " plus hours[2].
            if (timeInSeconds < 24 * 3600)
            {
                int time = timeInSeconds / 3600;
                _text.text = $"{time} ";
                if (time == 1) _text.text += hours[0];
                else if (time == 2) _text.text += hours[1];
                else _text.text += hours[2];
            }
            else
            {
                // For example, 90000 seconds gives 1 day and days[0]. Both arrays need at least
                // three entries.
                int time = timeInSeconds / 86400;
                _text.text = $"{time} ";
                if (time == 1) _text.text += days[0];
                else if (time == 2) _text.text += days[1];
                else _text.text += days[2];
            }
        }
    }
}
