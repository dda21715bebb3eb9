/*
 * Holds the transition that opens the updates announcement window. Anounce fires that open signal;
 * Initialize has no body.
 */
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Statistics;
using Statistics.Models;
using Survival.Windows;
using Zenject;

namespace Survival.Map
{
    public class AnnounceManager
    {
        private readonly IDataService _dataService;
        private readonly Transitions _transitions;
        private readonly StatisticsManager _statistics;
        private readonly MapSignals.ZoomIn _zoomIn;
        
        private bool _anounceOpened;
        

        public AnnounceManager(IDataService dataService, 
            Transitions transitions, 
            StatisticsManager statistics)
        {
            _dataService = dataService;
            _transitions = transitions;
            _statistics = statistics;
        }

        public void Initialize()
        {
        }

        private void Anounce()
        {
            _transitions.Announce.Fire();
        }

        /// <summary>
        /// Its constructor is marked [Inject], so the announcement open signal is resolved from the
        /// WindowsController when the container builds it.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<UpdatesAnnounceManager> Announce;

            [Inject]
            public Transitions(WindowsController window)
            {
                Announce = window.Window<UpdatesAnnounceManager>();
            }
            
        }
    }
}
