/*
 * Pairs a drop container with its spawn slot index; the default -1 is out of range, so
 * EnvironmentModel.GetPlaceForDropContainer returns its own transform for it.
 */
using Survival.Components;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    [System.Serializable]
    public class DropContainersForIsland
    {
        public DropContainerComponent Container;
        public int                    Place = -1;
    }
}
