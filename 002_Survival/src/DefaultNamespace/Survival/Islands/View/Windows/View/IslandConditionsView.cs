/*
 * Popup view that shows an island's description and icon and one row per requirement. It keeps
 * every row it instantiates in _cells, so ClearCells can destroy them before the next set is
 * built.
 */
using System.Collections.Generic;
using DefaultNamespace.Survival.Islands.Windows.View;
using Other.UISupport;
using UnityEngine;
using UnityEngine.UI;
using ModestTree;


namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class IslandConditionsView : UIPopupWindow1Button
    {
        [SerializeField] private Text _description;
        [SerializeField] private Image _icon;
        [SerializeField] private Transform _placeForCells;
        [SerializeField] private IslandConditionCell _cellPrefab;
        /// <summary>
        /// Only the cells made by CreateCell are stored here; the prefab itself is never added.
        /// </summary>
        private List<IslandConditionCell> _cells = new List<IslandConditionCell>();
        
        public void SetIcon(string sprite)
        {
            Debug.Log("set sprite "+sprite);
            _icon.SetSprite(sprite);
        }

        public void SetTextDescription(string text)
        {
            // The description is always shown in upper case.
            _description.text = text.ToUpper();
        }
        public void ClearCells()
        {
            if(!_cells.IsEmpty()){
                
                foreach (var cell in _cells)
                {
                    // Destroy takes effect at the end of the frame, but the list is cleared right
                    // away, so the old cells are no longer tracked.
                    Destroy(cell.gameObject);
                }
               _cells.Clear(); 
            }
        }

        public void CreateCell(string sprite, string description, int amount)
        {
            Debug.Log("sprite="+sprite);
            Debug.Log("descr="+description);
            Debug.Log("amount="+amount);
            
            // With worldPositionStays set to false, the clone keeps the prefab's local layout
            // under _placeForCells.
            var cell = Instantiate(_cellPrefab, _placeForCells, false);
            
            cell.Image.SetSprite(sprite);
            cell.Description.text = description;
            cell.Amount.text = amount.ToString();
            // Activated explicitly, so the clone shows even when the prefab template is inactive.
            cell.gameObject.SetActive(true);
            _cells.Add(cell);
            
        }
    }
}
