using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Analytics;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Joys;
using Dublons.Signals;
using Survival.Controllers;
using Survival.Windows;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using Zenject;

namespace Survival.Map
{
    /// <summary>
    /// A map panel whose Attach, Detach, Listen and Unlisten have empty bodies. Its only logic is
    /// Find, which looks up one location by Uid in _panels.
    /// </summary>
    public class IslandsManager : IPanel
    {
       
        private CameraShot _currentShot;

        private readonly TimelineAsset[] _timelineAssets;
        private readonly PlayableDirector _playableDirector;
        private readonly MapSignals.ZoomIn _zoomIn;
        
        private readonly Dummy _dummy;
        private readonly PlayerManager _playerManager;
        private readonly List<ILocation> _panels = new List<ILocation>();
        private readonly JoysPlayer _joys;
        private readonly MarkerManager _locations;
        
       
        
        public string Uid { get; private set; }
        
        public void Attach(Transform parent)
        {
        }
        
        public void Detach()
        {
        }

        public void Listen()
        {
        }

        public void Unlisten()
        {
        }
        
        
       

        private ILocation Find(string search)
        {
            // Single throws InvalidOperationException unless exactly one location has that Uid, so
            // Uids in _panels must be unique.
            return _panels.Single(x => x.Uid == search);
        }

    }
}
