/*
 * Registers the dublon services and their signals with the Zenject container, binding each service
 * as one shared instance.
 */
using Containers.Controllers;
using Advertising.Controllers;
using Dublons.Signals;
using UnityEngine;
using Zenject;

namespace Dublons
{
    public class DublonsInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<DublonSignals>().AsSingle();
            // NonLazy makes Zenject build the manager when the container starts, rather than on
            // its first injection.
            Container.BindInterfacesAndSelfTo<DublonsManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<DublonsManager.Transitions>().AsSingle();

            // Declares the three signal types with the container so they can be fired and
            // subscribed through its signal bus.
            Container.DeclareSignal<Add>();
            Container.DeclareSignal<Subtract>();
            Container.DeclareSignal<DelayedSubtract>();
        }
    }
}
