/*
 * Manages the chest station panel inside the backpack. It binds the current station's input
 * storage to the shared selection, so clicks and drags on its cells go through the selection.
 * Extra cells can be unlocked by watching a video or by paying dublons. Attach must run before
 * Listen, because it captures the current station instance that every other method reads. Step
 * re-checks connectivity and ad readiness and points the unlock handler at the matching action. An
 * unlocked cell is recorded by setting the station data entry named Cell plus the index to 1.
 */
using Acme.Analytics;
using Acme.Gui.Interfaces;
using Acme.Localization.Controllers;
using Advertising.Enums;
using Containers;
using Survival.Controllers;
using Survival.Models;
using Survival.Signals;
using Survival.Views.Panels;
using Survival.Widgets;
using Survival.Widgets.UI.Button;
using System;
using System.Collections.Generic;
using System.Linq;
using DefaultNamespace;
using Dublons.Signals;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Spreadsheets.Stepables;
using UnityEngine;

namespace Survival.Windows.Panels
{
    public class ChestManager : IBackpack, IStepable
    {
        private readonly UIChestPanel _view;
        private readonly SelectionManager _selection;
        private readonly AdvertiseShow _advertise;
        private readonly StationManager _stations;
        private readonly LocalizationManager _localization;
        private readonly AnalyticsManager _analytics;
        private readonly UIDragItem _dragItem;
        private readonly Transitions _transitions;
        private readonly DublonSignals _dublonSignals;

        /// <summary>
        /// Dublon price of unlocking one cell, shown on the view at Attach and charged by
        /// OnDublons.
        /// </summary>
        private int _cost = 50;
        private int _clicked;

        private StationInstance _instance;

        private Action _onVideo;
        
        /// <summary>
        /// True while a video is showing; together with a hidden view it makes IsPaused report
        /// true, and OnComplete clears it whatever the result.
        /// </summary>
        private bool _isVideoPause;

        public ChestManager(UIChestPanel view,
            SelectionManager selection,
            AdvertiseShow advertise, 
            StationManager stations,
            LocalizationManager localization,
            AnalyticsManager analytics,
            UIDragItem dragItem,
            DublonSignals dublonSignals,
            Transitions transitions)
        {
            _view = view;
            _selection = selection;
            _advertise = advertise;
            _stations = stations;
            _localization = localization;
            _analytics = analytics;
            _dragItem = dragItem;
            _transitions = transitions;
            _dublonSignals = dublonSignals;
        }

        public string Uid => "Chest";

        public void Attach(Transform parent)
        {
            _view.Attach(parent);
            _instance = _stations.Current;
            _view.Set(_instance.StorageInput);
            _view.SetCost(_cost);
        }

        public void Detach()
        {
            _view.Detach();
        }
         
        public void Listen()
        {
            _selection.Listen(_view.Refresh);
            // Unlisten unregisters the same storage, so _instance must stay the same instance
            // between the two calls.
            _selection.Register(_instance.StorageInput);
            var header = _localization.Get("Station.Chest", _instance.Name);
            _view.Listen(header, OnClick, OnDrag, OnVideo, _dragItem);
            _selection.Refresh();
            UpdateButtons();
            _view.Blink();
        }

        public void Unlisten()
        {
            _selection.Unlisten(_view.Refresh);
            _selection.Unregister(_instance.StorageInput);
            _view.Unlisten();
            _view.Off();
        }

        public bool IsPaused => !_view.IsEnable() || _isVideoPause;

        public void Step()
        {
            RefreshButtons();
        }

        private void OnClick(int index, IStorage storage)
        {
            _selection.OnClick(index, storage);
        }

        private void OnDrag(int index, IStorage storage)
        {
            _selection.OnDrag(index, storage);
        }

        private void OnVideo(int index)
        {
            D.Log("Click", index);
            // The index is kept so the completion handlers know which cell to unlock; _onVideo is
            // whichever handler the last Step chose.
            _clicked = index;
            _onVideo();
        }

        private void UpdateButtons()
        {
            // The position of each entry in Data is passed as the cell index, and a value of 1
            // marks that cell as already unlocked.
            for (int i = 0; i < _instance.Data.Length; i++)
            {
                if (_instance.Data[i].Value == 1)
                {
                    _view.Deactivate(i, true);
                }
            }
        }

        private void RefreshButtons()
        {
            UIVideoButton.ButtonType videoButton;

            // No internet takes precedence, then a ready video; otherwise dublon payment is
            // offered instead.
            if (!_advertise.NoInternet())
            {
                if (_advertise.IsVideoReady())
                {
                    videoButton = UIVideoButton.ButtonType.Video;
                    _onVideo = OnVideo;
                }
                else
                {
                    videoButton = UIVideoButton.ButtonType.Dublons;
                    _onVideo = OnDublons;
                }
            }
            else
            {
                videoButton = UIVideoButton.ButtonType.NoInternet;
                _onVideo = OnNoInternet;
            }

            _view.RefreshButtons(videoButton);
        }

        private void OnVideo()
        {
            _isVideoPause = true;
            _advertise.ShowVideo("cell", OnComplete);
        }

        private void OnNoInternet()
        {
            _transitions.Alert.Fire("NoInternet");
        }

        private void OnDublons()
        {
            // OnEnough runs only as the success callback of the dublon subtraction, so the cell
            // stays locked when the player cannot pay.
            _dublonSignals.DublonSubtract.Fire(_cost, OnEnough, null);
        }

        private void OnEnough()
        {
            string cellId = "Cell" + _clicked;
            // First throws if the station data has no entry for this cell key, for example Cell3
            // when only Cell0 to Cell2 exist.
            _instance.Data.First(x => x.Key == cellId).Value = 1;
            _view.Deactivate(_clicked, false);
            _view.Refresh();
        }

        private void OnComplete(Result advertiseResult)
        {
            _isVideoPause = false;
            
            // Any result other than Success leaves the cell locked, but the pause has already been
            // ended above.
            if (advertiseResult != Result.Success)
            {
                return;
            }
            
            string cellId = "Cell" + _clicked;
            _instance.Data.First(x => x.Key == cellId).Value = 1;
            D.Log("VV", JsonUtility.ToJson(_instance.Data.First(x => x.Key == cellId)));
            _view.Deactivate(_clicked, false);
            _view.Refresh();

            // The clicked index is sent as a string, so cell 2 is reported as "2".
            var eventProperties = new Dictionary<string, object>
            {
                {"containerindex", _clicked.ToString() }
            };
            
            _analytics.Event("station.container.open", eventProperties);
        }
        
        public class Transitions
        {
            /// <summary>
            /// Opens the alert popup with a string key, used here for the no-internet notice.
            /// </summary>
            public readonly OpenSignal<AlertAttentionPopupManager, string> Alert;
            public Transitions(WindowsController window)
            {
                Alert = window.Window<AlertAttentionPopupManager, string>();
            }
        }
    }
}
