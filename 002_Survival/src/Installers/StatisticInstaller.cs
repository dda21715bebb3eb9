/*
 * Registers the statistics services: a shared SignalManager, three statistics signal types, a
 * StatisticsManager created eagerly and an ObserverManager created lazily, the last two also bound
 * through their interfaces.
 */
using Observer;
using Statistics;
using Statistics.Signals;
using Zenject;

namespace Installers
{
   public class StatisticInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.Bind<SignalManager>().AsSingle();
            Container.DeclareSignal<StatisticsInc>();
            Container.DeclareSignal<StatisticsAdd>();
            Container.DeclareSignal<StatisticEvent>();
            Container.BindInterfacesAndSelfTo<StatisticsManager>().AsSingle().NonLazy();
            Container.BindInterfacesAndSelfTo<ObserverManager>().AsSingle();

        }
    }
}
