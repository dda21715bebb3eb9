/*
 * A component that only moves its object to a given world position.
 */
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Survival.Map
{
    public class Dummy : MonoBehaviour
    {
        public void SetPosition(Vector3 position)
        {
            transform.position = position;
        }
    }
}
