/*
 * Reward window for a finished map event. Open must come before Listen: Open stores the event, and
 * Listen rolls an amount for each reward uid, capped at the item's stack size, and fills the view
 * slots in order. Taking the reward grants every item, finishes the event, saves the player, logs
 * analytics and closes the window. Doubling plays an "islands" video; on success it doubles each
 * amount, capped at the stack size, and then takes the reward the same way.
 */
using Acme.Analytics;
using Acme.Gui.Abstractions;
using Acme.Gui.Interfaces;
using Containers.Controllers;
using Newtonsoft.Json.Linq;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using Advertising.Enums;
using Push.Local;
using Survival.MapEvents;
using Survival.Signals;
using Survival.Views.UIPanels;
using Things.Models;
using UnityEngine;
using UnityEngine.UI;
using Acme.Localization.Interfaces;

namespace Survival.Map
{
    public class EventRewardManager : AbstractWindowManager, IOpen<string>
    {
        private readonly UIRewardView _view;
        private readonly MapEventsManager _eventsManager;
        private readonly Controllers.PlayerManager _playerManager;
        private readonly DefaultNamespace.AdvertiseShow _advertise;
        private readonly AnalyticsManager _analytics;
        private readonly Items _itemsDb;
        private readonly StackContainer _container;
        private readonly Acme.Gui.Signals.OnBack _onBack;
        private readonly AddItem _addItem;
        
        /// <summary>
        /// Rebuilt on each Listen, and read by OnComplete and OnTake.
        /// </summary>
        private List<Ingredient> _rewards = new List<Ingredient>();

        /// <summary>
        /// Set by Open. Listen and OnTake read it.
        /// </summary>
        private EventData _currentEvent;

        public EventRewardManager(UIRewardView view,
                    MapEventsManager eventsManager,
                    Controllers.PlayerManager playerManager,
                    DefaultNamespace.AdvertiseShow advertise,
                    AnalyticsManager analytics, 
                    Items itemsDB, 
                    StackContainer container,
                    Acme.Gui.Signals.OnBack onBack,AddItem addItem) : base(view)
        {
            _eventsManager = eventsManager;
            _playerManager = playerManager;
            _advertise = advertise;
            _analytics = analytics;
            _itemsDb = itemsDB;
            _container = container;
            _onBack = onBack;
            _view = view;
            _addItem = addItem;
            
            
        }

        public override void Listen()
        {
            _rewards.Clear();

            int index = 0;

            foreach (var uid in _currentEvent.Rewards)
            {
                // The view slot index follows the order of the event's Rewards list.
                var item = _itemsDb.Get(uid);

                // Определяем рандомное количество для каждой награды
                int randomAmount = 1 + _eventsManager.GetRandomAmount();
                randomAmount = Mathf.Min(randomAmount, item.StackSize); // Ограничиваем стеком
                // For example, a random roll of 4 gives 5, which becomes 3 if the stack size is 3.
                _rewards.Add(new Ingredient
                {
                    Thing = new ThingType(uid),
                    Item = item,
                    Amount = randomAmount
                });

                // Устанавливаем награду в UI
                _view.SetReward(index++, item.Icon, randomAmount.ToString());
            }

            _view.Listen(OnTake,OnDouble);
            // The view shows the player's current dublon balance.
            _view.SetDublon(_playerManager.GetPlayerJson().Dublon) ;
        }

        public override void Unlisten()
        {
            _view.Unlisten();
        }

        private void OnDouble()
        {
            _advertise.ShowVideo("islands",OnCompleteVideo);
        }

        private void OnCompleteVideo(Result result)
        {
            if (result != Result.Successful) return;
            OnComplete(result,AdvertiseType.Video);
        }

        private void OnComplete(Result result, AdvertiseType advertise)
        {
            int index = 0;
            // Удваиваем количество каждой награды
            foreach (var reward in _rewards)
            {
                // For example, an amount of 3 with a stack size of 5 becomes 5, not 6.
                reward.Amount = Mathf.Min(reward.Amount * 2, reward.Item.StackSize);
                _view.SetReward(index++, reward.Item.Icon, reward.Amount.ToString());
            }

            _analytics.Event("map.islands.double");

            // Doubling ends in the same take path, so the items are granted and the event finished
            // only once.
            OnTake();
        }

        private void OnTake()
        {
            // Добавляем каждую награду с ее количеством
            foreach (var reward in _rewards)
            {
              // Each reward is granted through the AddItem signal with its final amount.
              _addItem.Fire(reward.Thing.Uid, reward.Amount);
            }

            // Завершаем событие
            _eventsManager.FinishEvent(_currentEvent.Uid);
            // The player is saved after the event is marked finished.
            _playerManager.Save();

            var dict = new System.Collections.Generic.Dictionary<string, object>()
            {
                {"name", _currentEvent.Uid},
            };
            _analytics.Event("map.islands.done", dict);
          
            _onBack.Fire(); // Закрываем окно

           
        }
        

        public void Open(string value)
        {
            _currentEvent = _eventsManager.GetEvent(value);
        }
    }
}
