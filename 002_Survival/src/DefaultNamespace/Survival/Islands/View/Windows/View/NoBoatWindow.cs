/*
 * Popup view for the no-boat message. It upper-cases its description and can move itself under
 * either of two HUD objects found in the scene by type.
 */
using DefaultNamespace.Survival.Islands.Windows.View;
using UnityEngine;
using UnityEngine.UI;

namespace DefaultNamespace.Survival.Islands.View.Windows.View
{
    public class NoBoatWindow : UIPopupWindow1Button
    {

        [SerializeField] private Text _description;

        
        public void SetTextDescription(string text)
        {
            
            _description.text = text.ToUpper();
        }

        public void SetNormalTransform()
        {
            // FindObjectOfType searches the scene on each call.
            transform.parent = FindObjectOfType<Acme.Gui.UIHudInterface>().transform;
        }
        
        public void SetPopupTransofrm()
        {
            transform.parent = FindObjectOfType<Acme.Gui.UIHudController>().transform;
        }
        

    }
}
