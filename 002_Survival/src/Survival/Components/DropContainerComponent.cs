/*
 * Scene marker that ties a GameObject to a drop-container model by Uid and kind, and notifies
 * subscribers when it is disabled.
 */
using System;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace Survival.Components
{
    [Serializable]
    public class DropContainerComponent : MonoBehaviour
    {
        public string Uid;

        public DropContainerManager.Container.ContainerType Type;

        public event Action OnDestroy = () => { };

        private void OnDisable()
        {
            // Unity also calls OnDisable when this component or its object is destroyed. Resetting
            // the event afterwards means each subscriber hears it only once.
            OnDestroy();
            OnDestroy = () => { };
        }
    }
}
