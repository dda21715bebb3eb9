/*
 * Shows the game-over statistics and hands over to the respawn window. Show reads three local
 * statistics and the stored cause of death, fills the view and shows the death banner. The view's
 * next action unhooks the view and fires the Respawn transition.
 */
using System;
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Localization.Controllers;
using DefaultNamespace;
using Save.Models;
using Statistics;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace Survival.GameOver
{
    public class StatisticsWindowManager : AbstractWindowManager
    {
        /// <summary>
        /// Open signals for the respawn and boxes windows, built from the windows controller.
        /// </summary>
        public class Transitions
        {
            [Inject]
            public Transitions(WindowsController window)
            {
                Respawn = window.Window<RespawnWindowManager>();
                Boxes = window.Window<BoxesWindowManager>();
            }

            public readonly Acme.Gui.Signals.OpenSignal<RespawnWindowManager> Respawn;
            public Acme.Gui.Signals.OpenSignal<BoxesWindowManager> Boxes { get; set; }
        }

        private readonly StatisticsWindowView _view;
        private readonly Transitions _transitions;
        private readonly IDataService _dataService;
        private readonly LocalizationManager _localization;
        StatisticsManager _statisticsManager;
        AdvertiseShow _advertise;

        public StatisticsWindowManager(StatisticsWindowView view, Transitions transitions, IDataService dataService, 
                                        LocalizationManager localization, StatisticsManager statisticsManager,
                                        AdvertiseShow advertise)
            : base(view)
        {
            _view = view;
            _transitions = transitions;
            _dataService = dataService;
            _localization = localization;
            _statisticsManager = statisticsManager;
            _advertise = advertise;
        }

        public override void Show()
        {
            var statisticList = new List<long>();
            var playerJson = _dataService.GetObject<PlayerJson>("Player.Data");
            // The gameTime total is divided by 60 and then by 15 before display.
            var time = _statisticsManager.GetLocalEntry("player.gameTime").Total / 60 / 15;
            var kills = _statisticsManager.GetLocalEntry("player.enemyKills").Total;
            var items = _statisticsManager.GetLocalEntry("resource.collected.all").Total;

            // The view receives the values in this order: time, kills, items.
            statisticList.Add((long)time);
            statisticList.Add((long)kills);
            statisticList.Add((long)items);
            
            // The heading is the localized GameOver.Reason text for the stored death value. It is
            // upper-cased with the invariant culture, so the result does not vary with the device
            // locale.
            var reason = _localization.Get("GameOver.Reason", playerJson.Death);
            _view.SetHeading(reason.ToUpper(System.Globalization.CultureInfo.InvariantCulture));
            _view.Show(statisticList.ToArray());
            _advertise.ShowBanner(BannerPlace.Death);
            
            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(OnNext);
        }

        private void OnNext()
        {
            // Unhooks the view first, then opens the respawn window.
            _view.Unlisten();
            _transitions.Respawn.Fire();
        }

        static void RateUs() => Application.OpenURL("market://details?id=com.example.app");

        private void OnShare()
        {
            RateUs();
        }
    }
}
