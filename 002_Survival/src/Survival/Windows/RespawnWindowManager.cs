/*
 * Runs the respawn choice after death: revive by video, revive for dublons, start a new game, or
 * open the bank. Show loads the player, counts deaths and may top up dublons. Listen wires the
 * view and shows a tutorial view on the first death. The video and new-game paths clear the
 * player's containers, save, and go on to the reward boxes through Next. The dublon path saves and
 * loads the Game scene directly.
 */
using Acme.Analytics;
using Acme.Cloud.DataService.Interfaces;
using Acme.Gui.Abstractions;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using DefaultNamespace;
using Dublons.Signals;
using LoadLevelManager;
using Save.Models;
using Statistics;
using Statistics.Models;
using Survival.Controllers;
using Survival.GameOver;
using UnityEngine;
using UnityEngine.SceneManagement;
using BankManager = Survival.Windows.BankManager;
using Result = Advertising.Enums.Result;

namespace Survival.Windows
{
    public class RespawnWindowManager : AbstractWindowManager, IRootWindow
    {
        public class Transitions
        {
            public readonly OpenSignal<BoxesWindowManager> Boxes;
            public readonly OpenSignal<BankManager, string> Bank;

            public Transitions(WindowsController window)
            {
                Boxes = window.Window<BoxesWindowManager>();
                Bank = window.Window<BankManager, string>();
            }
        }

        private readonly RespawnWindowView _view;
        private readonly Transitions _transitions;
        private readonly PlayerManager _playerManager;
        private readonly LevelManager _levelManager;
        private readonly AnalyticsManager _analytics;
        private readonly StatisticsManager _statisticsManager;
        private readonly AdvertiseShow _advertise;
        private readonly DublonSignals _dublonSignals;
        private readonly IDataService _dataService;

        private PlayerJson _player;
        private int _deathCount;
        private bool _noNeedVideoEnd;
        /// <summary>
        /// Dublon cost of a respawn, shown in the view and charged by OnDublon.
        /// </summary>
        private int _respawnPrice = 25;
        /// <summary>
        /// Limits the first-death tutorial view to one showing per manager instance.
        /// </summary>
        private bool _isBankShowed;

        public RespawnWindowManager(RespawnWindowView view, Transitions transitions, PlayerManager playerManager, 
            StatisticsManager statisticsManager, AdvertiseShow advertise, LevelManager levelManager, 
            IDataService dataService, DublonSignals dublonSignals, AnalyticsManager analytics) : base(view)
        {
            _view = view;
            _transitions = transitions;
            _playerManager = playerManager;
            _levelManager = levelManager;
            _analytics = analytics;
            _dublonSignals = dublonSignals;
            _statisticsManager = statisticsManager;
            _advertise = advertise;
            _dataService = dataService;
        }

        public override void Show()
        {
            _noNeedVideoEnd = false;
            _player = _playerManager.GetPlayerJson();
            Statistics.Models.StatisticEntry deathStatistics = _statisticsManager.GetGlobalEntry("player.death");
            // A missing death statistic counts as the first death.
            _deathCount = deathStatistics == null ? 1 : deathStatistics.Count;
            
            // On the first death, a player below 100 dublons is raised to exactly 100, so 40
            // becomes 100; a balance of 100 or more is kept.
            if (_deathCount == 1 && _player.Dublon < 100)
            {
                _player.Dublon = 100;
                _analytics.Event("player.dublon.bonus");
            }
            
            _view.SetPlayerDublon(_player.Dublon);
            _view.SetRespawnPrice(_respawnPrice);
            _view.SetDublonsVisible();
            // The respawn type stays None until one of the choices sets it.
            _player.RespawnType = RespawnType.None;
            base.Show();
        }

        public override void Listen()
        {
            _view.Listen(OnVideo, OnDublon, OnNewGame, OnBank);

            // The first Listen on a first death shows the tutorial view; every other Listen shows
            // the main view.
            if (_deathCount == 1 && !_isBankShowed)
            {
                _view.SetTutorial();
                _isBankShowed = true;
            }
            else
            {
                _view.gameObject.SetActive(true);
                _view.SetDublonsVisible();
                _view.SetMain();
            }
        }

        private void OnNewGame()
        {
            _player.RespawnType = RespawnType.NewGame;
            // Containers are removed before the player is saved, and SavePlayer also empties
            // SavedItems.
            _playerManager.RemoveAllContainers();
            SavePlayer();
            _analytics.Event("player.respawn", new System.Collections.Generic.Dictionary<string, object>
            {
                {"type", "NewGame"}
            });
            // The awaited tutorial index is 13 when the stored tutorial data says it is done, and
            // 0 when it is not done or no data exists.
            var tutorialIndex = 0;
            if (_dataService.GetObject<Save.Models.TutorialJson>("Tutorial.Data") != null)
            {
                var isTutorialDone = _dataService.GetObject<Save.Models.TutorialJson>("Tutorial.Data").IsTutorialDone;
                tutorialIndex = isTutorialDone ? 13 : 0;
            }
            _dataService.SetInt("Tutorial.Await.Index", tutorialIndex);
            Next();
        }

        private void Next()
        {
            // Does nothing outside the GameOver scene.
            if (SceneManager.GetActiveScene().name != "GameOver") return;
            // This flag stops a late video completion from respawning by video after the choice.
            _noNeedVideoEnd = true;
            _view.Unlisten();
            Debug.Log("Hide banner in Next");
            _advertise.HideBanner();
            _transitions.Boxes.Fire();
        }

        private void OnDublon()
        {
            // No callback is passed for a short balance, so with fewer than 25 dublons nothing
            // else happens here.
            _dublonSignals.DublonSubtract.Fire(_respawnPrice, OnEnough, null);
        }

        /// <summary>
        /// A paid respawn goes straight back to the Game scene and skips the boxes screen.
        /// </summary>
        private void OnEnough()
        {
            Debug.Log("Hide banner in OnDublon");
            _advertise.HideBanner();
            _player.RespawnType = RespawnType.Dublon;
            _noNeedVideoEnd = true;
            _analytics.Event("player.respawn", new System.Collections.Generic.Dictionary<string, object>
            {
                {"type", "Dublon"}
            });
            GoToGame();
        }

        private void OnVideo()
        {
            _advertise.ShowVideo("resurrection", OnVideoComplete);
        }

        private void OnVideoComplete(Result result)
        {
            // A failed video only blocks the video option, so the other choices stay available.
            if (result == Result.Failed)
            {
                _view.BlockedVideo();
            }
            else
            {
                // A video that ends after the player chose changes nothing.
                if (_noNeedVideoEnd) return;
                _player.RespawnType = RespawnType.Video;
                _playerManager.RemoveAllContainers();
                SavePlayer();
                _analytics.Event("player.respawn", new System.Collections.Generic.Dictionary<string, object>
                {
                    {"type", "Video"}
                });

                Next();
            }
        }

        /// <summary>
        /// Marks the player dead, empties saved items and saves through the player manager.
        /// </summary>
        private void SavePlayer()
        {
            _player.IsDie = true;
            _player.SavedItems = new System.Collections.Generic.List<Things.Models.Ingredient>();
            _playerManager.Save();
        }

        private void GoToGame()
        {
            SavePlayer();
            _levelManager.LoadScene("Game");
        }

        private void OnBank()
        {
            // Opens the bank window with a fixed string argument.
            _transitions.Bank.Fire("aaa");
        }
    }
}
