using UnityEngine;

namespace Plugins.Extensions.CrossPromoModule.Classes
{
    public class ObjectOnTop : MonoBehaviour
    {
        private int _paus;
        
        private void Update()
        {
            _paus++;
            if (_paus < 10)
            {
                return;
            }

            _paus = 0;
            transform.SetAsLastSibling();
        }
    }
}
