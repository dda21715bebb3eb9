/*
 * Spawns and schedules hostile enemies for the survival level. The constructor subscribes to
 * pause, quest, level-unload and enemy-destroy signals. It also decides whether timed attacks
 * start now or wait for the tutorial to finish. Step, called each frame while unpaused, runs three
 * jobs in order: it creates a deferred tutorial raft, recreates the shark after a delay, and
 * launches timed attacks. Each attack reads its enemy count from a cyclic table. A count of 1 puts
 * one zombie in the water on a ring around the build, and larger counts fill a single BigRaft with
 * that many seated zombies.
 */
#region

using Acme.Gui.Signals;
using Construct.Model;
using DefaultNamespace.Survival.Ai.Enemy;
using LoadLevelManager.Signals;
using Quests;
using Quests.Signals;
using Spreadsheets.Stepables;
using Survival.Ai.Vehicles;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

#endregion

namespace Survival.Ai
{
public class EnemySpawingManager : IInitializable, IStepable
{
    /// <summary>
    /// Position in _amountEnemyForSpawn for the next attack; it wraps to 0 after the last entry, so
    /// the sequence repeats.
    /// </summary>
    private int _indexForSelectSpawn;

    private readonly EnemyFabric _enemyFabric;
    private readonly QuestSignals _questSignals;
    private readonly VehiclesSpawingManager _vehiclesSpawing;
    private readonly Pause _pauseInGame;
    private readonly Builder _builder;
    private readonly PlayerManager _playerManager;
    private readonly TutorialDone _tutorialDone;
    private readonly UnloadLevel _unloadLevel;
    private readonly MovementController _movement;
    private readonly EnemyDestroy _enemyDestroy;
    private readonly TutorialManager _tutorialManager;
    
    /// <summary>
    /// Each entry is the enemy count for one attack: 1 spawns a lone swimmer or commando, and 2 to
    /// 5 fill a BigRaft.
    /// </summary>
    private readonly int[] _amountEnemyForSpawn = {1, 1, 2, 2, 2, 3, 2, 4, 3, 4, 2, 5, 
        1, 1, 1, 2, 3, 4, 5, 5, 5, 5, 5, 5, 5, 5};

    private const float TIME_TO_RESURRECT_SHARK = 7f;
    /// <summary>
    /// -1 means no shark resurrection is pending; otherwise it holds the Time.time at which the
    /// shark may be recreated.
    /// </summary>
    private float _timeFindShark;

    private const float TIME_TO_NEXT_ATTACK = 900f;
    /// <summary>
    /// 0 disables timed attacks entirely; any other value is the Time.time when the next attack is
    /// due.
    /// </summary>
    private float _timeAttack;

    /// <summary>
    /// Set together with IsPaused in OnPauseInGame, so the two always hold the same value.
    /// </summary>
    private bool _isPause;

    public EnemySpawingManager(
	        EnemyFabric enemyFabric,
	        QuestSignals questSignals,
	        VehiclesSpawingManager vehiclesSpawing,
	        Pause pauseInGame,
	        Builder builder,
	        PlayerManager playerManager,
	        TutorialDone tutorialDone,
	        UnloadLevel unloadLevel,
	        TutorialManager tutorialManager,
	        MovementController movement,
	        EnemyDestroy enemyDestroy)
    {
        _questSignals = questSignals;
        _vehiclesSpawing = vehiclesSpawing;
        _pauseInGame = pauseInGame;
        _builder = builder;
        _playerManager = playerManager;
        _tutorialDone = tutorialDone;
        _unloadLevel = unloadLevel;
        _movement = movement;
        _enemyDestroy = enemyDestroy;
        
        _enemyFabric = enemyFabric;
        _tutorialManager = tutorialManager;

        Listen();

        // Without saved tutorial data, or with the tutorial unfinished, attacks stay off until
        // OnTutorialDone arms the timer.
        if (_tutorialManager.GetJson() == null || _tutorialManager.GetJson().IsTutorialDone == false)
        {
	        _timeAttack = 0;
        }
        else
        {
	        _timeAttack = Time.time + TIME_TO_NEXT_ATTACK;
        }
        
        // If the tutorial was already done, this only re-arms the same 900-second delay when the
        // signal fires.
        _tutorialDone.Listen(OnTutorialDone);
        _timeFindShark = -1;
    }

    private void OnTutorialDone()
    {
	    // Unsubscribes first, so the timer is armed at most once per manager.
	    _tutorialDone.Unlisten(OnTutorialDone);
	    _timeAttack = Time.time + TIME_TO_NEXT_ATTACK;
    }

    public void Initialize()
    {
	    CreateShark();
    }

    public void CreateShark()
    {
	    // Guards against a second shark, since both Initialize and the resurrection path call
	    // this.
	    if (_enemyFabric.HasManager("Shark")) return;
	    Debug.Log("CREATE SHARK");
	    _enemyFabric.Create("Shark", TypeManager.Shark, Vector3.zero);
    }

    private void Listen()
    {
        _pauseInGame.Listen(OnPauseInGame);
        _questSignals.Awake.Listen(InitialiazeZombieRaft);
        _unloadLevel.Listen(UnloadLevel);
        _enemyDestroy.Listen(OnEnemyDestroy);
    }

    private void UnloadLevel()
    {
	    _enemyFabric.DestroyAllEnemies();
    }

    private void OnEnemyDestroy(BaseEnemyManager enemy)
    {
	    // Only the shark is brought back; other destroyed enemies are not replaced.
	    if (enemy.GetTruncateUid == "Shark")
	    {
		    SharkRestart();
	    }
    }

    public void SharkRestart()
    {
	    // For example, a shark destroyed at t=100 is recreated on the first Step at or after
	    // t=107.
	    _timeFindShark = Time.time + TIME_TO_RESURRECT_SHARK;
    }

    private void OnPauseInGame(bool isPause)
    {
        // Pauses or resumes every enemy the fabric holds, not only those spawned here.
        var managers = _enemyFabric.GetManagers();
        
        foreach (var manager in managers)
        {
            if (isPause)
            {
                manager.Value.Pause();
            }
            else
            {
                manager.Value.Resume();
            }   
        }

        IsPaused = isPause;
        _isPause = isPause;
    }

    private bool _needCreateZombieTutorialRaft;

    private void InitialiazeZombieRaft(string questName)
    {
	    // Reacts only to quests whose name ends in "06", such as "Quest06"; the raft is postponed
	    // to Step when the game is paused.
	    if (!questName.Substring(questName.Length - 2).Equals("06")) return;
	    
	    if (!IsPaused)
	    {
		    CreateZombieTutorialRaft();
		    _needCreateZombieTutorialRaft = false;
	    }
	    else
	    {
		   _needCreateZombieTutorialRaft = true; 
	    }
    }

    private void CreateZombieTutorialRaft()
    {
	    // Prevents a second tutorial zombie if the quest signal fires again.
	    if (_enemyFabric.HasManager("ZombieTutorial")) return;

	    var raft = _vehiclesSpawing.CreateRaft("Raft");
	    var zombie = _enemyFabric.Create("ZombieTutorial", TypeManager.ZombieTutorial, Vector3.zero, new Vector3(0, 90, 0));
	    // Seats the zombie on the raft at a small height offset, matching the seat height used in
	    // GetPosition.
	    raft.SetPassenger(zombie.GetObject, new Vector3(0, 0.086f));
	    raft.StartMove();
    }

    public bool IsPaused { get; private set; }

    public void Step()
    {
        // While paused nothing happens, so deferred spawns and elapsed timers are handled on the
        // first unpaused frame.
        if (IsPaused) return;

        if (_needCreateZombieTutorialRaft)
        {
	        _needCreateZombieTutorialRaft = false;
	        CreateZombieTutorialRaft();
        }
       
        // If the shark still exists when the delay ends, _timeFindShark stays set and the check
        // repeats each frame.
        if (_timeFindShark != -1 && Time.time >= _timeFindShark)
        {
	        if (!_enemyFabric.HasManager("Shark"))
	        {
		        _timeFindShark = -1;
		        CreateShark();
		        // Returning here pushes any due attack to a later frame.
		        return;
	        }
        }

        if (_timeAttack == 0 || Time.time < _timeAttack || _isPause)
        {
	        return;
        }

        // Far from the origin (200 units or more) the attack is postponed without re-arming, so it
        // fires as soon as the player comes back within range.
        if (_movement.GetPosition().magnitude >= 200f)
        {
	        return;
        }
        
        // Re-arming before spawning keeps the next attack 900 seconds away, whatever CreateAttack
        // does.
        _timeAttack = Time.time + TIME_TO_NEXT_ATTACK;

        CreateAttack();
    }

    private void CreateAttack()
    {
	    Debug.Log("create attack");
	    if (_amountEnemyForSpawn[_indexForSelectSpawn] > 0)
	    {
		    CreateAttackForAmountEnemies(_amountEnemyForSpawn[_indexForSelectSpawn]);
	    }

	    // The index advances even when the attack spawns nothing, for example when a BigRaft is
	    // already present.
	    _indexForSelectSpawn++;
	    if (_indexForSelectSpawn >= _amountEnemyForSpawn.Length)
	    {
		    _indexForSelectSpawn = 0;
	    }
    }

    private void CreateAttackForAmountEnemies(int amount)
    {
	    if (amount == 1)
	    {
		    var type = Random.Range(0, 2);
	    
		    if (type == 0)
		    {
			    _enemyFabric.Create("ZombieSwimmer", TypeManager.ZombieSwimmer, StartPoint(), new Vector3(0, 90, 0));
		    }
		    else
		    {
			    _enemyFabric.Create("ZombieCommando", TypeManager.ZombieCommando, StartPoint(), new Vector3(0, 90, 0));
		    }
		    return;
	    }

	    // Only one BigRaft at a time; this attack is skipped, not queued.
	    if (_vehiclesSpawing.IsVehicleAlreadyInGame("BigRaft"))
	    {
		    return;
	    }
	    
	    var raft = _vehiclesSpawing.CreateRaft("BigRaft");

	    for (int i = 0; i < amount; i++)
	    {
		    var type = Random.Range(0, 2);
		    BaseEnemyManager enemy;
		    
		    if (type == 0)
		    {
			    enemy = _enemyFabric.Create(
				    "ZombieSwimmerOnRaft", TypeManager.ZombieSwimmerOnRaft, Vector3.zero, new Vector3(0, 90, 0));
		    }
		    else
		    {
			    enemy = _enemyFabric.Create(
				    "ZombieCommandoOnRaft", TypeManager.ZombieCommandoOnRaft, Vector3.zero, new Vector3(0, 90, 0));
		    }

		    raft.SetPassenger(enemy.GetObject, GetPosition(i, amount));
	    }

	    raft.StartMove();
    }

    /// <summary>
    /// Spreads passengers along the raft's z axis: seat 0 starts near -0.8 and later seats sit
    /// further forward. Each seat gets random sideways jitter within ±0.7 and a small forward
    /// jitter that shrinks as the seat count grows.
    /// </summary>
    private Vector3 GetPosition(int seat, int amount)
    {
	    if (amount == 2)
	    {
		    return seat == 0 
			    ? new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, -0.8f + Random.RandomRange(0, 1f))
			    : new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 1f + Random.RandomRange(0, 1f));
	    }
	    
	    if (amount == 3)
	    {
		    return seat switch
		    {
			    0 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, -0.8f + Random.RandomRange(0, 0.3f)),
			    1 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 0.4f + Random.RandomRange(0, 0.3f)),
			    _ => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 1.7f + Random.RandomRange(0, 0.3f))
		    };
	    }
	    
	    if (amount == 4)
	    {
		    return seat switch
		    {
			    0 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, -0.8f + Random.RandomRange(0, 0.2f)),
			    1 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 0.2f + Random.RandomRange(0, 0.2f)),
			    2 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 1.2f + Random.RandomRange(0, 0.2f)),
			    _ => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 2.2f + Random.RandomRange(0, 0.2f))
		    };
	    }

	    if (amount == 5)
	    {
		    return seat switch
		    {
			    0 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, -0.8f + Random.RandomRange(0, 0.1f)),
			    1 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, -0.1f + Random.RandomRange(0, 0.1f)),
			    2 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 0.6f + Random.RandomRange(0, 0.1f)),
			    3 => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 1.3f + Random.RandomRange(0, 0.1f)),
			    _ => new Vector3(Random.Range(-0.7f, 0.7f), 0.086f, 2.1f + Random.RandomRange(0, 0.1f))
		    };
	    }

	    // Fallback for counts outside 2–5: a fixed central seat.
	    return new Vector3(0, 0.086f, 1f);
    }

    private Vector3 StartPoint()
    {
	    // Example: a recommended distance of 10 gives a radius of 14 and 70 evenly spaced points,
	    // each 2π/70 radians apart, all at y = -1.
	    var dist = _builder.GetRecommenedDistance() + 4f;
	    var array = new Vector3[(int)dist * 5];
	    var deltaAngle = Mathf.PI * 2 / array.Length;
	    
	    for (var i = 0; i < array.Length; i++)
	    {
		    var angle = deltaAngle * i;
		    array[i] = new Vector3(Mathf.Cos(angle) * dist, -1, Mathf.Sin(angle) * dist);
	    }

	    // Picks one of the ring points uniformly, so lone attackers appear at a random bearing
	    // around the origin.
	    var indexPosition = Random.Range(0, array.Length);
	    
	    return array[indexPosition];
    }
}
}
