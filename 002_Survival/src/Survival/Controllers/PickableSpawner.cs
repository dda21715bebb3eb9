/*
 * Spawns floating pickable items from a pool around the raft on a randomised timer and keeps a
 * hook marker above each live item. When the timer expires in the "Game" scene, after the tutorial
 * is done or when no tutorial data exists, LateStep spawns one ordinary item close to the raft for
 * mining and one further out. It may then add the special "Dublon" item, no more often than every
 * 180 seconds, while one is neither in the world nor held. Listen wires the spawn callback and
 * signals, Initialize finds the raycaster that marker actions use, and pausing freezes the time
 * left until the next spawn.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Signals;
using Construct.Model;
using Markers.Models;
using Markers.Signals;
using Quests;
using Spreadsheets.Stepables;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Widgets.UI.Controll;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Survival.Controllers
{
    public class PickableSpawner :  ILateStepable, IInitializable
    {
        [Serializable]
        public class Settings
        {
            /// <summary>
            /// Curve weights ordinary offsets over -0.5..0.5 and SpecialCurve weights special
            /// offsets over -0.1..0.1; both are then scaled by Width.
            /// </summary>
            public AnimationCurve Curve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            public AnimationCurve SpecialCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
            public float Width = 100;
            public int MaxSpawnObjects = 25;

            [Header("Spawn time")]
            public float Min = 4;
            public float Max = 10;

            /// <summary>
            /// Absolute Time.time of the next spawn; with Min 4 and Max 10 it falls 4 to 10 seconds
            /// ahead.
            /// </summary>
            public float Next()
            {
                return Time.time + UnityEngine.Random.Range(Min, Max);
            }
        }
        
        public PickableSpawner(Settings settings, ItemGenerator generator, PoolManager pool,
            Pause onPause, TestSpawnPickable spawnPickable, AddSpecialItem getSpecial, RemoveSpecialItem useSpecial, DiContainer di, Builder builder, ListenMarker listen, UnlistenMarker unlisten, TutorialManager tutorialManager)
        {
            _onPause = onPause;
            _spawnPickable = spawnPickable;
            _addSpecial = getSpecial;
            _removeSpecial = useSpecial;
            _builder = builder;
            _tutorialManager = tutorialManager;
            _listen = listen;
            _unlisten = unlisten;
            
            _settings = settings;
            _generator = generator;
            _pool = pool;
            _di = di;
            _pool.Spawner = this;
            _next = _settings.Next();
            _generator.Initialize();

            _onPause.Listen(OnPause);
            
            // The first Dublon can appear only after 180 seconds of game time, and each later one
            // 180 seconds after the last successful spawn.
            _specialSpawnTime.Add("Dublon", 180);
        }

        private Widgets.UI.Controll.UIGameWorldRaycast _caster;

        /// <summary>
        /// Stores the remaining delay on pause and rebases it on resume: _next 50 paused at 47
        /// keeps 3, and resuming at 120 gives 123, so paused time is not counted.
        /// </summary>
        private void OnPause(bool isPause)
        {
            _isPause = isPause;
            if (isPause)
            {
                _timeDifference = _next - Time.time;
            }
            else
            {
                _next = _timeDifference + Time.time;
            }
        }

        public void Listen(Action<GameObject> onSpawn)
        {
            _onSpawn = onSpawn;
            _spawnPickable.Listen(OnTestSpawn);
            // The pool reports new instances here, so each one gets the PickableComponent that
            // InstantiateItem reads.
            _pool.Listen(OnInstantiate);
            _addSpecial.Listen(OnGetSpecial);
            _removeSpecial.Listen(OnUseSpecial);
        }

        private void OnUseSpecial(string uid)
        {
            _specialItems.Remove(uid);
        }

        private void OnGetSpecial(string uid)
        {
            if (!_specialItems.Contains(uid))
            {
                _specialItems.Add(uid);
            }
        }

        private void OnTestSpawn(string uid)
        {
            // Test spawns bypass the timer, tutorial and scene checks and always place the item
            // for mining.
            InstantiateItem(_generator.Get(uid), true);
        }

        public void Unlisten()
        {
            // Also drops the pause subscription made in the constructor.
            _onSpawn = null;
            _pool.Unlisten();
            _spawnPickable.Unlisten(OnTestSpawn);
            _addSpecial.Unlisten(OnGetSpecial);
            _removeSpecial.Unlisten(OnUseSpecial);
            _onPause.Unlisten(OnPause);
        }

        private void OnInstantiate(GameObject gameObject)
        {
            gameObject.AddComponent<PickableComponent>();
        }

        public bool IsPaused => _isPause;

        public void LateStep()
        {
            if (_next < Time.time)
            {
                // If the tutorial is not done, _next is not moved, so this check repeats every
                // step until it is.
                if (_tutorialManager.GetJson() == null || _tutorialManager.GetJson().IsTutorialDone)
                {
                    SpawnItem(true);
                    SpawnItem(false);
                }
            }
            foreach (KeyValuePair<Marker, Transform> keyValuePair in _markers)
            {
                // Markers follow their items each step at 0.7 above them; they start 0.5 above
                // when created.
                keyValuePair.Key.Position = keyValuePair.Value.position + Vector3.up * 0.7f;
            }
        }

        private void SpawnItem(bool forMining)
        {
            // Timed spawns happen only in the scene named "Game", and SpawnEditor obeys this too.
            if (SceneManager.GetActiveScene().name != "Game")
            {
                return;
            }
            IPickable item;
            do
            {
                // Redraws until a non-special item comes out, so special items enter only through
                // CheckSpecialEvent or test spawns; a null item ends the spawn.
                item = _generator.Get();
                if (item == null)
                {
                    return;
                }
            } while (item.Special);

            if (!InstantiateItem(item, forMining))
            {
                return;
            }

            CheckSpecialEvent();
        }

        public void SpawnEditor()
        {
            SpawnItem(false);
        }

        private bool InstantiateItem(IPickable item, bool forMining, Action desctroyed = null)
        {
            // A missing instance still pushes the next spawn time back, so a failed fetch waits a
            // full interval.
            GameObject clone = _pool.Get(item.Uid, forMining);
            if (clone == null)
            {
                _next = _settings.Next();
                return false;
            }
            Transform transform = clone.transform;
            PickableComponent pickable = clone.GetComponent<PickableComponent>();
            _di.Inject(pickable);
            pickable.Uid = item.Uid;
            pickable.Enable();
            _onSpawn?.Invoke(clone);
            if (!item.Special)
            {
                // Width scales the offset: f 0.2 with Width 100 gives x 20 before GetNewPosition
                // moves it beside the raft.
                transform.localPosition = new Vector3(GetPosition() * _settings.Width, 0f, 0f);
            }
            else
            {
                pickable.Special = true;
                transform.localPosition = new Vector3(GetSpecialPosition() * _settings.Width, 0f, 0f);
            }
            transform.localPosition = GetNewPosition(transform.localPosition, forMining);
            transform.rotation = Quaternion.identity;
            // The uid plus a running counter keeps marker ids distinct for items of the same type;
            // the marker's action hooks the item through the raycaster found in Initialize.
            var marker = new Marker(pickable.Uid + _index++, "chest_01", pickable.transform.position + Vector3.up * 0.5f, 18, true, false, false, () =>
            {
                _caster.HookPickable(pickable);
            })
            {
                Scale = 0.5f,
                NewRomb = "icon_hook"
            };
            _listen.Fire(marker);
            _markers[marker] = pickable.transform;
            if (desctroyed != null)
            {
                pickable.OnDestroy += desctroyed;
            }
            // Destroying the item removes and unregisters its marker; any callback passed by the
            // caller was added first and runs before this.
            pickable.OnDestroy += () =>
            {
                _markers.Remove(marker);
                _unlisten.Fire(marker);
            };
            // Each successful spawn restarts the timer, so the second spawn in LateStep sets the
            // time that counts.
            _next = _settings.Next();
            return true;
        }

        private Vector3 GetNewPosition(Vector3 pos, bool forMining)
        {
            // Example: a raft x length of 10 gives width 11, and an offset of -20 on side +1 gives
            // x 31; a non-mining item then moves 100 to 200 further out with Width 100. Width is
            // capped at 30, so very long rafts rely on the clamp below.
            float width = _builder.GetRaftLengthByCoordX() + 1;
            // Random.Range with ints excludes 2, so side is 0 or 1, mapped to -1 or +1.
            int side = UnityEngine.Random.Range(0, 2);
            if (side == 0)
            {
                side = -1;
            }

            if (width > 30f)
            {
                width = 30f;
            }
            
            pos = new Vector3(side * (width + Math.Abs(pos.x)), pos.y, pos.z);
            if (!forMining)
            {
                pos += new Vector3(side * (_settings.Width + UnityEngine.Random.Range(0, _settings.Width)), 0, 0);
            }
            // Every item is also shifted forward past the raft's z length plus 1.
            pos += new Vector3(0, 0,_builder.GetRaftLengthByCoordZ() + 1);
            // This clamp keeps x at least the raft's x length plus 2 out, on the chosen side.
            if (Math.Abs(pos.x) < _builder.GetRaftLengthByCoordX() + 2)
            {
                // Example: with a raft x length of 40, width caps at 30, so an offset of 5 gives
                // 35, which is under 42, and x becomes ±42.
                pos = new Vector3(side * (_builder.GetRaftLengthByCoordX() + 2), pos.y, pos.z);
            }
            
            return pos;
        }
    
        private void CheckSpecialEvent()
        {
            string itemName = "Dublon";
            // A Dublon spawns only if none is in the world (_spawnedSpecialItems) and the player
            // holds none (_specialItems, kept by the add and remove special item signals).
            if (!_spawnedSpecialItems.Contains(itemName) && !_specialItems.Contains(itemName))
            {
                float time = _specialSpawnTime[itemName];
                if (Time.time > time)
                {
                    if (InstantiateItem(_generator.Get(itemName), true, () =>
                        {
                            // Destroying the Dublon clears its in-world flag so the next one can
                            // be scheduled.
                            _spawnedSpecialItems.Remove(itemName);
                        }))
                    {
                        // A failed spawn leaves the time unchanged, so it is retried after the
                        // next ordinary spawn.
                        _specialSpawnTime[itemName] = Time.time + 180f;
                        _spawnedSpecialItems.Add(itemName);
                    }
                }
            }
        }

        private float GetPosition()
        {
            // Rejection sampling: a uniform draw is kept with probability equal to the curve value
            // at that point, so offsets where Curve is near 1 are common and offsets where it is 0
            // are never chosen. After 100 rejections a plain uniform draw is used.
            for (int i = 0; i < 100; i++)
            {
                float f = UnityEngine.Random.Range(-0.5f, 0.5f);
                if (UnityEngine.Random.value < _settings.Curve.Evaluate(f))
                {
                    return f;
                }
            }
            return UnityEngine.Random.Range(-0.5f, 0.5f);
        }

        private float GetSpecialPosition()
        {
            for (int i = 0; i < 100; i++)
            {
                // Special offsets are drawn from -0.1..0.1, as is the fallback.
                float f = UnityEngine.Random.Range(-0.1f, 0.1f);
                // Same sampling as GetPosition, weighted by SpecialCurve.
                if (UnityEngine.Random.value < _settings.SpecialCurve.Evaluate(f))
                {
                    return f;
                }
            }
            return UnityEngine.Random.Range(-0.1f, 0.1f);
        }
        
        private Action<GameObject> _onSpawn;
        private readonly Settings _settings;
        private readonly PoolManager _pool;
        private readonly ItemGenerator _generator;
        private readonly Pause _onPause;
        private readonly TestSpawnPickable _spawnPickable;
        private readonly AddSpecialItem _addSpecial;
        private readonly RemoveSpecialItem _removeSpecial;
        private readonly Builder _builder;
        private readonly TutorialManager _tutorialManager;
        private readonly ListenMarker _listen;
        private readonly UnlistenMarker _unlisten;
        private float _next;
        private readonly DiContainer _di;
        private float _timeDifference;
        private bool _isPause;
        private bool _isTutorialDone;
        private int _index;
        /// <summary>
        /// Uids of special items currently in the world.
        /// </summary>
        private readonly List<string> _spawnedSpecialItems = new List<string>();
        /// <summary>
        /// Uids of special items the player holds.
        /// </summary>
        private readonly List<string> _specialItems = new List<string>();
        /// <summary>
        /// Earliest Time.time at which each special item may spawn.
        /// </summary>
        private readonly Dictionary<string, float> _specialSpawnTime = new Dictionary<string, float>();
        /// <summary>
        /// Live markers and the transforms they follow, updated in LateStep and removed when the
        /// item is destroyed.
        /// </summary>
        private readonly Dictionary<Marker, Transform> _markers = new Dictionary<Marker, Transform>();

        public void Initialize()
        {
            _caster = UnityEngine.Object.FindObjectOfType<UIGameWorldRaycast>();
        }
    }
}
