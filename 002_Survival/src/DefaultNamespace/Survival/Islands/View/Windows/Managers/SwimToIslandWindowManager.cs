/*
 * Drives the popup offered before swimming to an island. SetIslandManager must be called first,
 * because SetDescription and OnSwim both read the stored island's model. SetIslandManager also
 * passes the island's timer id to the view, which chooses between the ready layout and the waiting
 * layout. Swimming starts at once when that id is 0: the popup closes, every enemy manager is
 * cleared, and the island starts the move. Otherwise a rewarded video is offered, and a successful
 * view ends the timer. The trophy icons are the four item uids with the smallest summed weights
 * across the island's drop containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using DefaultNamespace.Survival.Islands.Windows.View;
using Installers;
using UnityEngine;
using UnityEngine.SceneManagement;
using Survival.Models;
using DefaultNamespace.Survival.Ai.Enemy;
using Advertising.Enums;

namespace DefaultNamespace.Survival.Islands.View.Windows.Managers
{
    public class SwimToIslandWindowManager : AbstractWindowManager,IPopUp
    {
        
        private readonly DefaultNamespace.Survival.Islands.View.Windows.View.SwimToIslandWindow _view;
        private readonly Acme.Gui.Signals.OnBack _onBack;
        private readonly Acme.Localization.Controllers.LocalizationManager _localizationManager;
        private readonly AdvertiseShow _advertise;
        private readonly EndGameTimer _endGameTimer;
        private readonly DropContainers _dropContainers;        
        private readonly IslandPrefabs _islands;
        private readonly EnemyFabric _enemyFabric;      
        /// <summary>
        /// Set only by SetIslandManager, and null until then.
        /// </summary>
        private IslandManager _island;


        public SwimToIslandWindowManager(
            Survival.Islands.View.Windows.View.SwimToIslandWindow view,
            Acme.Gui.Signals.OnBack onBack, 
            Acme.Localization.Controllers.LocalizationManager localizationManager,
            AdvertiseShow advertise,
            IslandPrefabs islands,
            EndGameTimer endGameTimer,
            EnemyFabric enemyFabric,
            DropContainers dropContainers):base(view)
        {
            _view = view;
            _onBack = onBack;
            _localizationManager = localizationManager;
            _advertise = advertise;
            _endGameTimer = endGameTimer;
            _dropContainers = dropContainers;
            _islands = islands;  
            _enemyFabric = enemyFabric;         
        }

        public override void Listen()
        {
            _view.Listen(OnClose,OnSwim);
        }
        

        private void OnClose()
        {
            _onBack.Fire();
        }

        public void SetIslandManager(IslandManager island)
        {
            _island = island;
            _view.SetTimer(island.GetModel().TimerId);
        }

        public void SetParameters(float distance, int time, int enemies)
        {
            
            _view.SetTxtParameters(distance,time,enemies);
        }
        public void SetDescription(string desc)
        {
            _view.SetTextDescription(_localizationManager.Get("Islands",desc ));
            _view.SetIcon(_islands.GetPicture(_island.GetModel().IslandType));
            // Trophy images come from the summed drop weights of this island's containers, as
            // worked out by GetTrophiesFromContainers.
            _view.SetTrophies(_islands.GetImages(GetTrophiesFromContainers(_island.GetModel().Containers)));
        }

        private void OnSwim()
        {
            
            
            // A timer id of 0 means no wait is pending, which matches the view's SetTimer logic.
            if (_island.GetModel().TimerId == 0)
            {
                OnClose();
                // Every enemy manager is cleared before the move to the island begins.
                foreach (var manager in _enemyFabric.GetManagers())
                {
                    manager.Value.Clear();       
                }
                _island.StartMovingToIsland();
            }
            else
            {
                // While a timer is running, the swim button leads to a "timereset" video instead.
                _advertise.ShowVideo("timereset",OnShowVideo);
                
            }
        }

        private void OnShowVideo(Result result)
        {
            // Only a successful video result ends the timer; any other result leaves it running.
            if (result != Result.Successful) return;
            
            
            // The view is switched to the ready layout here. The timer is ended through
            // EndGameTimer, using the id still held in the island model.
            _view.SetTimer(0);
            _endGameTimer.Fire(_island.GetModel().TimerId);
        }

        private string[] GetTrophiesFromContainers(List<DropContainersForIsland> dropContainersForIsland)
        {
            // Fixed at four slots. When fewer than four distinct uids are found, the trailing
            // slots stay null.
            string[] itemsArray = new string[4];
            Dictionary<string, int> dictionaryItems = new Dictionary<string, int>();
            
            foreach (var drop in dropContainersForIsland)
            {
                // Null entries, and entries without a container, are skipped.
                if (drop == null || drop.Container == null ) continue;
                
                // A "DublonStatic" container is not opened. It counts as 25 toward "Coins".
                if (drop.Container.Uid == "DublonStatic")
                {
                    AddItem(dictionaryItems,"Coins",25);
                }
                else
                {
                    var container = _dropContainers.Get(drop.Container.Uid);
                
                    // Each item's chance is rounded to an int and added to that uid's total, so an
                    // item found in several containers adds up across them.
                    foreach (var item in container.OpenedContainer.Items)
                    {
                        AddItem(dictionaryItems, item.Uid, Mathf.RoundToInt(item.Chance));
                    }    
                }
               
            }

            // Sorted ascending by total, so the keys are read back smallest first. For example,
            // Stone 10, Coins 25 and Wood 60 fill slots 0 to 2 in that order, and slot 3 stays
            // null.
            dictionaryItems = dictionaryItems.OrderBy(pair => pair.Value)
                .ToDictionary(pair => pair.Key, pair => pair.Value);

            List<string> itemsUid = dictionaryItems.Keys.ToList();
            
            // Copies min(count, 4) keys, so both the array and itemsUid stay in bounds.
            for (int i = 0; i < (dictionaryItems.Count > 4 ? 4 : dictionaryItems.Count); i++)
            {
                itemsArray[i] = itemsUid[i];
            }

            return itemsArray;
        }

        private  void AddItem(Dictionary<string,int> items, string uid, int countUid)
        {
            // For an existing uid, the old total is taken out and re-added with the new amount.
            // For example, 30 plus 25 stores 55.
            if (items.ContainsKey(uid))
            {
                int count = items[uid];
                items.Remove(uid);
                items.Add(uid, count+countUid);
            }
            else
            {
                items.Add(uid, countUid );
            }

           
        }
        
    }
    
}
