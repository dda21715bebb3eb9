/*
 * Every tenth frame moves its object to the last sibling, so it keeps drawing above siblings that
 * other code adds or reorders later.
 */
using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class ObjectOnTop : MonoBehaviour
    {
        private int _frames;
        
        private void Update()
        {
            _frames++;
            if (_frames < 10)
            {
                return;
            }

            _frames = 0;
            transform.SetAsLastSibling();
        }
    }
}
