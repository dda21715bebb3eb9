/*
 * Runs the popup that offers to take the player from an island back to the raft. Show refreshes
 * the interface tree and, when the island spawner has a model, shows its seen-object and container
 * counts. Closing only fires the back and tree-update signals. Going back disables the scene's
 * ExitFromScene component, shows the island markers and starts shading. The shading calls
 * OnReturn, which moves the player onto the raft, tears down the island, may generate a
 * replacement island, saves, renews floating items and shows an interstitial ad.
 */
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using DefaultNamespace;
using DefaultNamespace.Survival.Islands;
using DefaultNamespace.Survival.Islands.View;
using InteractableInterface.Signals;
using Statistics.Signals;
using Survival.Signals;
using Survival.Views;
using Survival.Views.UIView;
using UnityEngine;

namespace Survival.Windows
{
    public class BackToRaftPopupManager : AbstractWindowManager, IPopUp
    {
        private readonly UIBackToRaftPopup _view;
        private readonly OnBack _onBack;
        private readonly StatisticsInc _statisticsInc;
        private readonly IslandsGenerator _islandsGenerator;
        private readonly SpawingObjectsManagerForIsland _spawing;
        private readonly Construct.Model.Builder _builder;
        private readonly UpdateInterfaceTree _updateTree;
        private readonly AdvertiseShow _advertise;
        private readonly RenewSpawnFloatingItems _renew;
        private readonly Shading _shading;

        public BackToRaftPopupManager(UIBackToRaftPopup view, OnBack onBack, StatisticsInc statisticsInc,
                                      IslandsGenerator islandsGenerator, SpawingObjectsManagerForIsland spawing,
                                      Construct.Model.Builder builder, Shading shading, UpdateInterfaceTree updateTree,
                                      AdvertiseShow advertise, RenewSpawnFloatingItems renew) : base(view)
        {
            _view = view;
            _onBack = onBack;
            _statisticsInc = statisticsInc;
            _islandsGenerator = islandsGenerator;
            _spawing = spawing;
            _builder = builder;
            _shading = shading;
            _advertise = advertise;
            _renew = renew;
            _updateTree = updateTree;
        }

        public override void Listen()
        {
            // The first two callbacks share OnClose; only the third starts the return to the raft.
            _view.Listen(OnClose,OnClose, OnBackToRaft);
        }

        private void OnClose()
        {
            _onBack.Fire();
            _updateTree.Fire();
        }

        public override void Show() {
            base.Show();
            
            _updateTree.Fire();
            // Counts are set only when the spawner has a model; with no model the view keeps
            // whatever counts it showed before.
            var model = _spawing.GetModel();
            if (model!=null) {
                _view.SetCount(_spawing.GetSeeObjects(), _spawing.GetGeneratedCountContainers());                
            }
        }

        private void OnBackToRaft()
        {
            Debug.Log("back");
            
            _onBack.Fire();
            Object.FindObjectOfType<ExitFromScene>().enabled = false;
            _islandsGenerator.ShowMarkers(true);
            // The actual return work is deferred to OnReturn, which ShowShading receives as its
            // callback.
            _shading.ShowShading(OnReturn, false);
        }

        private void OnReturn()
        {
            var movement = Object.FindObjectOfType<Movement>();
            // The player is placed one unit above the free Ground/Center section the builder
            // finds, so it lands on top of the raft section rather than inside it.
            movement.transform.position = _builder.GetFreeSectionAir(Construct.Air.Ground, Construct.Air.Center) + Vector3.up;
            _statisticsInc.Fire("click.return.raft");
            _spawing.Destroy();
            // The model is read after the spawner's Destroy. Its id selects which island manager
            // is destroyed and removed, and its archipelago index decides whether a new island is
            // made.
            var model = _spawing.GetModel();
            var manager = _islandsGenerator.IslandManagers.Find(i => i.GetModel().id == model.id);
            manager.DestroyIsland();
            _islandsGenerator.IslandManagers.Remove(manager);
            // An archipelago index of 0 gets no replacement island; any other index gets a new
            // island created in that same archipelago.
            if (model.Index.Arcipelago != 0)
            {
                _islandsGenerator.CreateIsland(model.Index.Arcipelago, false);
            }
            // Saving comes after the removal and the optional creation, so the saved island list
            // includes both changes.
            _islandsGenerator.Save();
            _renew.Fire();
            
            _advertise.ShowInterstitial("islandreturn");
        }
    }
}
