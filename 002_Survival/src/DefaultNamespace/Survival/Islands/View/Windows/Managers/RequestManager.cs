/*
 * Runs the popup that lists what an island requires. Open must come before Show: Open stores the
 * requirements and the island model and sets the description and the icon. Show reads those
 * requirements, removes the cells from any earlier showing and builds one cell per required item.
 * Both view buttons only close the window.
 */
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Islands.Windows.View;
using Zenject;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class RequestManager : AbstractWindowManager ,IOpen<IslandCheckConditions.DataForRequirementWindow>,IPopUp
    {
        private readonly DefaultNamespace.Survival.Islands.View.Windows.View.IslandConditionsView _view;
        private readonly Acme.Gui.Signals.OnBack _onBack;
        private readonly Acme.Localization.Controllers.LocalizationManager _localizationManager;
        private readonly IslandPrefabs _islands;
        private readonly IslandRequired _islandRequired;
        
        /// <summary>
        /// Set by Open and read by CreateRequestCells, so Show before any Open would have no
        /// requirements to read.
        /// </summary>
        private IslandRequiredModel _requirements;
        private IslandModel _model;

        public RequestManager(Survival.Islands.View.Windows.View.IslandConditionsView view,Acme.Gui.Signals.OnBack onBack,Acme.Localization.Controllers.LocalizationManager localizationManager,IslandPrefabs islands,IslandRequired islandRequired ):base(view)
        {
            _view = view;
            _onBack = onBack;
            _localizationManager = localizationManager;
            _islands = islands;
            _islandRequired = islandRequired;
        }

        public override void Listen()
        {
            // Both callbacks are OnClose, so either button just fires the back signal.
            _view.Listen(OnClose, OnClose);
        }
        

        private void OnClose()
        {
            _onBack.Fire();
        }

        public override void Show()
        {
            base.Show();
            // Old cells are removed before new ones are built, so reopening the window for another
            // island does not stack rows.
            _view.ClearCells();
            CreateRequestCells();
        }

        public void Open(IslandCheckConditions.DataForRequirementWindow value)
        {
            _requirements = value.Requirements;
            _model = value.Model;
            // The model's description is a key into the "Islands" localization table.
            _view.SetTextDescription(_localizationManager.Get("Islands",_model.GetDescription() ));
            _view.SetIcon(_islands.GetPicture(_model.IslandType));
        }

        private void CreateRequestCells()
        {
            
            foreach (var requirement in _requirements.Items)
            {
               // Every requirement uid must have an entry in _islandRequired.items.List, because
               // List.Find returns null when nothing matches and .Icon is then read from it. The
               // name text comes from the localization entry keyed by the uid.
               _view.CreateCell(_islandRequired.items.List.Find(i => requirement.Uid == i.Uid.Uid).Icon,_localizationManager.Get(requirement.Uid,"Name") , requirement.Count);
            }
        }
    }
}
