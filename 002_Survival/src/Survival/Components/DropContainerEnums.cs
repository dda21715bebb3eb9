/*
 * Two-value enum, nested in a holder class, that marks a container as opened or closed.
 */
using Survival.Controllers;
using UnityEngine;

namespace Survival.Components
{
    public class DropContainerEnums
    {
        public enum Type
        {
            Opened,
            Closed
        }
    }
}
