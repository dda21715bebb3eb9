/*
 * Drives the tutorial as an ordered chain of quest names, picking one of two chains by A/B test
 * group and starting each quest 4 seconds after it is requested. Quest completion signals advance
 * _currentQuest and queue the next start, and the "Look" step signal restarts the current one. The
 * index of a pending start is stored under "Tutorial.Await.Index": it becomes -1 once the start
 * fires and -2 after the last quest. On restart, Load uses that value, the started quests and the
 * launch statistic to choose where to resume. Reaching the quest after Tutorial08 marks the
 * tutorial done in the saved TutorialJson and fires TutorialDone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.AbTest;
using Acme.Cloud.DataService.Interfaces;
using DG.Tweening;
using LoadLevelManager.Signals;
using ModestTree;
using Quests.Signals;
using Save.Models;
using Statistics;
using Stories.Signals.StoriesSignals;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace Quests
{
    public class TutorialManager
    {
        private readonly QuestManager _questManager;
        private readonly QuestSignals _questSignals;
        private readonly StatisticsManager _statisticsManager;
        private readonly IDataService _service;
        private readonly TutorialStepDone _stepDone;
        private readonly UnloadLevel _unLoadLevel;
        private readonly AbTestManager _abTestManager;
        private readonly TutorialDone _tutorialDone;
        private readonly TutorialQuestStart _tutorialQuestStart;
        private readonly Story _storySignals;

        /// <summary>
        /// The single pending delayed start. It is cleared when it fires and killed by Start or
        /// Dispose.
        /// </summary>
        private Tween _delayCall;

        private readonly List<string> _tutorialQuests1;
        private readonly List<string> _tutorialQuests2;


        private readonly List<string> _tutorialQuests;

        private const string EndTutorialQuestName = "Tutorial08";
        private const int TutorialNoData = -1;
        private const int TutorialEnd = -2;
        /// <summary>
        /// The first index after Tutorial08. Any _currentQuest at or above it counts as a finished
        /// tutorial.
        /// </summary>
        private readonly int _endTutorialQuestIndex;

        private TutorialJson _tutorialJson;
        /// <summary>
        /// The position in _tutorialQuests of the quest being run. Load can set it to Count + 1 for
        /// a finished tutorial.
        /// </summary>
        private int _currentQuest;
        /// <summary>
        /// Starts as one space, which matches no quest name, so the first quest start always fires
        /// TutorialQuestStart.
        /// </summary>
        private string _lastQuestStarted = " ";

        public TutorialManager(
            QuestManager questManager,
            QuestSignals questSignals,
            StatisticsManager statisticsManager,
            IDataService service,
            TutorialStepDone stepDone,
            UnloadLevel unLoadLevel,
            AbTestManager abTestManager,
            TutorialDone tutorialDone,
            Story storySignals,
            TutorialQuestStart tutorialQuestStart)
        {
            _tutorialQuests1 = new List<string>()
            {
                "Tutorial01",
                "Tutorial02",
                "Tutorial03",
                "Tutorial04",
                "Tutorial05",
                "Tutorial06",
                "Tutorial07",
                "Tutorial33",
                "Tutorial35_NewIsland",
                "Tutorial36_IslandZombie",
                "Tutorial37_FindBoxes",
                "Tutorial38_ReturnToRaft",
                "Tutorial08", // End tutorial
                "Tutorial11",
                "Tutorial12",
                "Tutorial13",
                "Tutorial14",
                "Tutorial15",
                "Tutorial16",
                "Tutorial17",
                "Tutorial18",
                "Tutorial19",
                "Tutorial20",
                "Tutorial21",
                "Tutorial22",
                "Tutorial23",
                "Tutorial24",
                "Tutorial25",
                "Tutorial27",
                "Tutorial28",
                "Tutorial29",
                "Tutorial30",
                "Tutorial34",
                "Tutorial32"
            };

            _tutorialQuests2 = new List<string>()
            {
                "Tutorial01",
                "Tutorial02",
                "Tutorial03",
                "Tutorial04",
                "Tutorial05",
                "Tutorial06",
                "Tutorial07",
                "Tutorial08",
                "Tutorial09",
                "Tutorial31",
                "Tutorial10",
                "Tutorial11",
                "Tutorial12",
                "Tutorial13",
                "Tutorial14",
                "Tutorial15",
                "Tutorial16",
                "Tutorial17",
                "Tutorial18",
                "Tutorial19",
                "Tutorial20",
                "Tutorial21",
                "Tutorial22",
                "Tutorial23",
                "Tutorial24",
                "Tutorial25",
                "Tutorial27",
                "Tutorial28",
                "Tutorial29",
                "Tutorial30"
            };

            _questManager = questManager;
            _questSignals = questSignals;
            _statisticsManager = statisticsManager;
            _service = service;
            _stepDone = stepDone;
            _unLoadLevel = unLoadLevel;
            _abTestManager = abTestManager;
            _tutorialDone = tutorialDone;
            _tutorialQuestStart = tutorialQuestStart;
            _storySignals = storySignals;

            _questSignals.Done.Listen(OnDone);
            _stepDone.Listen(OnStepDone);
            _unLoadLevel.Listen(Dispose);

            // Chain 1 is used when the A/B test is off or the player is in group 0, and any other
            // group gets chain 2.
            _tutorialQuests = !_abTestManager.IsActive || _abTestManager.Group == 0
                ? _tutorialQuests1
                : _tutorialQuests2;
            // Tutorial08 sits at index 12 in chain 1 and at index 7 in chain 2, which gives end
            // indexes of 13 and 8.
            _endTutorialQuestIndex = _tutorialQuests.FindIndex(t => t == EndTutorialQuestName) + 1;

            Initialize();
        }
        
        private void Initialize()
        {
            // Missing save data becomes a fresh TutorialJson that is written back at once. With
            // _currentQuest still 0, the end check cannot fire here.
            _tutorialJson = _service.GetObject<TutorialJson>("Tutorial.Data");
            if (_tutorialJson == null)
            {
                _tutorialJson = new TutorialJson();
                Save();
            }

            CheckTutorialEnd();
        }

        public TutorialJson GetJson()
        {
            return _tutorialJson;
        }

        public void SetDone()
        {
            // Persists the flag and fires TutorialDone on every call, and CheckTutorialEnd calls
            // this on each start at or past the end index.
            Debug.Log("!!! Set Tutor Done");
            _tutorialJson.IsTutorialDone = true;
            Save();
            _tutorialDone.Fire();
        }

        private void Save()
        {
            _service.SetObject("Tutorial.Data", _tutorialJson);
        }

        private void OnStepDone(string step)
        {
            // Only the "Look" step matters. It re-queues the current quest, replacing any start
            // still waiting.
            if (step == "Look")
            {
                Debug.Log("Start quest from OnStepDone " + _currentQuest);
                Start(_currentQuest);
            }
        }

        private void Start(int index)
        {
            // Out-of-range indexes, such as the Count + 1 that Load uses for a finished tutorial,
            // queue nothing and skip the end check.
            if (index < 0 || index >= _tutorialQuests.Count) return;
            Debug.Log($"*** [TutorialManager] Start, index - {index} ***");

            // Checks _currentQuest rather than index. Every caller passes _currentQuest, so the
            // two agree.
            CheckTutorialEnd();

            // Stored before the 4-second wait, so a restart during the wait resumes this quest
            // through Load.
            _service.SetInt("Tutorial.Await.Index", index);

            // A start still waiting is killed: the chain has moved on from it (a resumed quest done
            // within its 4 seconds would be started again), so one start waits and Dispose kills it.
            if (_delayCall != null) _delayCall.Kill();
            _delayCall = DOVirtual.DelayedCall(4f, () =>
                {
                    Debug.Log("Start quest!");
                    _questSignals.Awake.Fire(_tutorialQuests[index]);
                    // Reset to TutorialNoData once the quest is awake, so Load then resumes from
                    // the started quests instead.
                    _service.SetInt("Tutorial.Await.Index", TutorialNoData);
                    _delayCall = null;

                    // A repeated start of the same quest, for example after the "Look" step, wakes
                    // it again but does not fire TutorialQuestStart a second time.
                    if (_lastQuestStarted != _tutorialQuests[index])
                    {
                        _tutorialQuestStart.Fire(_tutorialQuests[index]);
                        _lastQuestStarted = _tutorialQuests[index];
                    }
                });
        }

        private void CheckTutorialEnd()
        {
            if (_currentQuest >= _endTutorialQuestIndex)
                SetDone();
        }

        private void OnDone(string quest)
        {
            Debug.Log($"*** [TutorialManager] OnDone, quest - {quest} ***");
            // Any quest in the chain counts, not only the current one, and each completion moves
            // _currentQuest forward by exactly one.
            if (_tutorialQuests.Contains(quest))
            {
                _currentQuest++;
                // After the last quest no start is queued. The await index becomes TutorialEnd, so
                // Load treats the tutorial as finished.
                if (_currentQuest < _tutorialQuests.Count)
                    Start(_currentQuest);
                else
                    _service.SetInt("Tutorial.Await.Index", TutorialEnd);
            }
        }

        public void Load()
        {
            #region Logs

            D.Plain("*** [TutorialManager] Load ***").Red.Log();

            #endregion

            // Resume order: a fresh first launch does nothing, and no saved trace starts at quest
            // 0. Otherwise a stored pending index wins, then the first started quest decides, and
            // failing both the tutorial is marked done.
            var entries = _questManager.Started;

            var gameLaunch = _statisticsManager.Get("player.gameLaunch");

            // No started quests, no stored index and zero launches means there is nothing to
            // resume.
            if (entries.Count == 0 && !_service.Has("Tutorial.Await.Index") && gameLaunch == 0)
                return;

            // The game was launched before but no trace is left, so the chain restarts from its
            // first quest.
            if (entries.Count == 0 && !_service.Has("Tutorial.Await.Index"))
                if (gameLaunch > 0 ||
                    _statisticsManager.GetGlobalEntry("player.gameLaunch") != null)
                {
                    _currentQuest = 0;
                    Start(_currentQuest);
                    return;
                }

            var index = _service.GetInt("Tutorial.Await.Index");
            // A real pending index, for example 5 from a start interrupted during its delay, is
            // resumed directly.
            if (index != TutorialNoData && index != TutorialEnd)
            {
                _currentQuest = index;
                Start(_currentQuest);
                return;
            }

            // Only the first started quest is examined, because every path through the loop body
            // returns.
            foreach (var entry in entries)
            {
                var tutorialIndex = _tutorialQuests.FindIndex(f => f == entry.Uid);
                if (tutorialIndex != -1)
                {
                    _currentQuest = tutorialIndex;
                    Start(_currentQuest);
                    return;
                }

                // A started quest outside the chain is force-completed. The chain then restarts at
                // 0, or, if the tutorial is already done, at the quest after Tutorial08.
                _questManager.ForceDone(entry.Uid);
                if (!_tutorialJson.IsTutorialDone)
                {
                    _currentQuest = 0;
                    Start(_currentQuest);
                }
                else
                {
                    _currentQuest = _endTutorialQuestIndex;
                    Start(_currentQuest);
                }

                return;
            }

            // Reached only when there are no started quests. Count + 1 is out of range, so Start
            // queues nothing and only the done state remains.
            if (index == TutorialEnd)
            {
                SetDone();
                _currentQuest = _tutorialQuests.Count + 1;
                Start(_currentQuest);
                return;
            }

            Debug.Log("** " + index);

            // Here index can only be TutorialNoData, since other values returned above, so this
            // path also marks the tutorial done with nothing queued.
            if (index == TutorialNoData)
            {
                SetDone();
                index = _tutorialQuests.Count + 1;
            }


            _currentQuest = index;
            Debug.Log("** " + index);

            Start(_currentQuest);
        }

        public int CurrentTutorial()
        {
            // Negative positions report Count + 1, the same value used for a finished tutorial.
            return _currentQuest >= 0 ? _currentQuest : _tutorialQuests.Count + 1;
        }
        public string CurrentTutorialName()
        {
            if (_tutorialQuests == null || _tutorialQuests.IsEmpty()){ return string.Empty; }

            // Positions outside the chain are clamped, so a position past the end reports the last
            // quest name.
            if (_currentQuest < 0)
                return _tutorialQuests[0];
            
            if (_currentQuest >= _tutorialQuests.Count)
                return _tutorialQuests[_tutorialQuests.Count - 1];

            return _tutorialQuests[_currentQuest];
        }

        private void Dispose()
        {
            // Kills any start still waiting so it cannot fire after the level unloads, then stops
            // listening for unload.
            if (_delayCall != null)
            {
                _delayCall.Kill();
            }
            _unLoadLevel.Unlisten(Dispose);
        }

        public bool TutorDone()
        {
            // Returns false when no TutorialJson is loaded.
            var isTutorDone = _tutorialJson != null && _tutorialJson.IsTutorialDone;
            Debug.Log("!!! Check Tutor Done " + isTutorDone);
            return isTutorDone;
        }

        public bool IsTutorialIIsland()
        {
            // True only while the tutorial is unfinished and some started quest is of Island type.
            if (_tutorialJson.IsTutorialDone) return false;

            if (_questManager.Started.Any(q => q.Type == Quest.Type.Island))
                return true;

            return false;
        }
    }
}
