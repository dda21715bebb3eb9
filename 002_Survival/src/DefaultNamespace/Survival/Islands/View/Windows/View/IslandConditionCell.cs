/*
 * Holds the image and the two texts that one requirement cell fills in.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class IslandConditionCell : MonoBehaviour
    {
        public Image Image;
        public Text Description;
        public Text Amount;
    }
}
