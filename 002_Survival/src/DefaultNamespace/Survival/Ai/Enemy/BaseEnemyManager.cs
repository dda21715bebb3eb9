/*
 * Drives one enemy instance through a step table. Initialiaze binds the move, attack, damage-view
 * and drop components found on the GameObject, clones the model and subscribes to action-done and
 * vehicle signals. StartEnemy resets state and calls the subclass's ActionStart for the current
 * marker. When a component reports an action for this enemy's uid, OnActionDone finds the matching
 * Step, takes its Done, Fail or AddAction transition as the new marker and calls ActionStart
 * again. DoDamage tracks hit points and drives the health bar, and on death OnDie makes the body
 * lootable, awards experience and asks the fabric to destroy the object.
 */
using System.Collections.Generic;
using DamageSystem.HealthBar;
using DG.Tweening;
using Survival.Ai.Enemy;
using Survival.Ai.Enemy.Interfaces;
using Survival.Ai.Vehicles;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    public abstract class BaseEnemyManager
    {
        /// <summary>
        /// These signals and services are filled by Zenject field injection, so an instance has to
        /// be created or injected through the container before Initialiaze runs.
        /// </summary>
        [Inject] protected EnemyActionDone _actionDone;
        [Inject] protected EnemyCreate _enemyCreate;
        [Inject] protected EnemyDestroy _enemyDestroy;
        [Inject] protected EnemyFabric _enemyFabric;

        [Inject] protected VehicleArrivedToPoint _vehicleArrivedToPoint;
        [Inject] protected Acme.Analytics.AnalyticsManager _analytics;
        [Inject] protected readonly AddExpirience _addExpirience;

        /// <summary>
        /// The subclass builds this step table. OnActionDone reads it, so it must be set before any
        /// action-done signal for this uid arrives.
        /// </summary>
        protected List<Step> _sequence;
        /// <summary>
        /// Id of the current Step. ActionStart switches on it, and OnActionDone replaces it with
        /// one of that step's transitions.
        /// </summary>
        protected int _markerForSequence;

        protected EnemyModel _model;
        protected GameObject _obj;
        protected Interfaces.IEnemyMove _move;

        protected IEnemyAttack _attack;
        protected global::Survival.Components.DropContainerComponent _dropContainer;
        protected BaseDamageableView _damageable;
        protected float _currentHp;
        protected UIHealthBarPanel _barPanel;

        /// <summary>
        /// Keeps the counterattack analytics event to the first hit this manager receives. Nothing
        /// resets it, not even StartEnemy.
        /// </summary>
        private bool _isAlreadyPlayerKickUs;

        protected bool _isDie;


        public EnemyModel GetModel => _model;

        /// <summary>
        /// Composite key that tells apart instances sharing one model. For example, Uid "Zombie"
        /// and instance id 1234 give "Zombie1234", and action-done signals are matched against this
        /// rather than the bare model uid.
        /// </summary>
        public string GetUid
        {
            get { return _model.Uid + _obj.GetInstanceID(); }
        }

        public string GetTruncateUid => _model.Uid;

        public GameObject GetObject => _obj;


        /// <summary>
        /// Must run before StartEnemy, which uses the components fetched here. The model is cloned
        /// so per-enemy changes never touch the passed-in entry, and hit points start at MaxHP with
        /// a full, hidden bar.
        /// </summary>
        public void Initialiaze(GameObject obj, EnemyModel model, UIHealthBarPanel barPanel)
        {
            _obj = obj;
            _move = _obj.GetComponent<Interfaces.IEnemyMove>();
            _attack = obj.GetComponent<IEnemyAttack>();
            _damageable = obj.GetComponent<BaseDamageableView>();
            _dropContainer = obj.GetComponent<global::Survival.Components.DropContainerComponent>();
            _model = model.Clone();
            _barPanel = barPanel;
            _currentHp = _model.MaxHP;
            _barPanel.SetNormalizedValue(1f);
            _barPanel.AvailableToShow = false;
            Listen();
        }

        public virtual void StartEnemy()
        {
            // Sharks are left out of fight analytics, here and in DoDamage.
            if (GetTruncateUid != "Shark") _analytics.Event("fight.start");
            
            // A restart always begins at step 0 and alive, so a reused manager replays its
            // sequence from the top.
            _markerForSequence = 0;
            _isDie = false;
            _move.SetUid(GetUid);
            _attack.SetUid(GetUid);
            _damageable.SetModel(_model);

         
            // Creation is announced before the first step's action starts.
            _enemyCreate.Fire(this);
            ActionStart();
        }

        private void Listen()
        {
            if (_attack != null)
            {
                _attack.Listen();
            }

            _actionDone.Listen(OnActionDone);
            _vehicleArrivedToPoint.Listen(OnVehicleMoved);
        }

        public abstract void ActionStart();

        protected virtual void OnVehicleMoved(string name, int point)
        {
        }

        /// <summary>
        /// Adds 1 to the upper bound and truncates. With MinDamage 5 and MaxDamage 10, the float
        /// range 5 to 11 becomes whole damage 5 through 10, each with about equal chance.
        /// </summary>
        protected int ScoreDamage()
        {
            return (int) Random.Range(_model.MinDamage, _model.MaxDamage + 1);
        }

        /// <summary>
        /// Ignores signals for other uids. The loop scans the whole table, so if ids repeat the
        /// last match wins. If no step has the current id, the -100 sentinel remains and the
        /// sequence halts without calling ActionStart. Example with ManagerZombie's table: marker 2
        /// with AddAction picks Step(2, 3, 0, 4) and moves to 4.
        /// </summary>
        private void OnActionDone(string uid, TypeEndAction type)
        {
            if (uid != GetUid) return;
            int index = -100;
            for (int i = 0; i < _sequence.Count; i++)
            {
                if (_sequence[i].Id == _markerForSequence)
                {
                    index = i;
                }
            }

            if (index < 0 || index >= _sequence.Count) return;

            // A transition the Step constructor left unset is 0, so that outcome restarts at step
            // 0.
            switch (type)
            {
                case TypeEndAction.Done:
                    _markerForSequence = _sequence[index].TranstionWhenDone;
                    break;
                case TypeEndAction.Fail:
                    _markerForSequence = _sequence[index].TranstionWhenFail;
                    break;
                case TypeEndAction.AddAction:
                    _markerForSequence = _sequence[index].TranstionWhenAddAction;
                    break;
            }

            ActionStart();
        }

        /// <summary>
        /// The death flag is set first so that DoDamage does not repeat this, except for
        /// ZombieCommando uids. The method then enables looting, fires the destroy signal, plays
        /// the view's death, awards experience and asks the fabric to destroy the object.
        /// </summary>
        protected virtual void OnDie()
        {
            _isDie = true;
            _dropContainer.enabled = true;
            _obj.layer = LayerMask.NameToLayer("DropContainer");
            _obj.tag = "DropContainer";
            _enemyDestroy.Fire(this);
            _damageable.OnDie();
            _addExpirience.Fire(GetModel.Exp);
            _enemyFabric.Destroy(_obj.GetInstanceID(), true);
            _attack.Unlisten();
        }

        public void Clear()
        {
            _damageable.OnPickup();
        }

        /// <summary>
        /// Negative damage heals: hit points rise and OnDamage is skipped.
        /// </summary>
        public virtual void DoDamage(float damage)
        {
            D.Plain("[BaseEnemyManager] DoDamage").Blue.Log();
            if (GetTruncateUid != "Shark")
            {
                if (!_isAlreadyPlayerKickUs)
                {
                    _isAlreadyPlayerKickUs = true;
                    _analytics.Event("fight.counterattack");
                }
            }
            
            _currentHp -= damage;

            if (_currentHp <= 0f)
            {
                // An enemy that is already dead normally stays dead, but uids containing
                // ZombieCommando run OnDie on every lethal hit.
                if (_isDie == false || (GetTruncateUid.Contains("ZombieCommando")))
                {
                    D.Plain("[BaseEnemyManager] Enemy DIE!!!").Green.Log();
                    OnDie();
                    return;
                }
            }

            // Within 1% of full, hit points snap to MaxHP and the bar is hidden three seconds
            // later. For example, MaxHP 100 with 99.5 left becomes 100 and a normalized value of
            // 1.
            if (_currentHp >= _model.MaxHP * 0.99f)
            {
                _currentHp = _model.MaxHP;

                DOVirtual.DelayedCall(3, () =>
                {
                    _barPanel.AvailableToShow = false;
                    _barPanel.Show(false);
                });
            }

            // The bar shows the remaining fraction, for example 40 of 100 gives 0.4.
            float percent = _currentHp / _model.MaxHP;
            _barPanel.SetNormalizedValue(percent);
            _barPanel.AvailableToShow = true;
            
            if (damage > 0)
            {
                _damageable.OnDamage();
            }
        }

        /// <summary>
        /// Pause and Resume both tolerate missing move or attack components.
        /// </summary>
        public void Pause()
        {
            if (_move != null)
            {
                _move.Pause();
            }

            if (_attack != null)
            {
                _attack.Pause();
            }
        }

        public void Resume()
        {
            if (_move != null)
            {
                _move.Resume();
            }

            if (_attack != null)
            {
                _attack.Resume();
            }
        }

        /// <summary>
        /// Makes the enemy a lootable container without destroying it. The capsule becomes a
        /// trigger and the CharacterController is disabled, and the destroy signal is fired as in
        /// OnDie.
        /// </summary>
        protected void MakeDropContainer()
        {
            _dropContainer.enabled = true;
            _obj.layer = LayerMask.NameToLayer("DropContainer");
            var capsuleCol = _obj.GetComponent<CapsuleCollider>();
            if (capsuleCol != null)
            {
                capsuleCol.isTrigger = true;
            }

            var characterCont = _obj.GetComponent<CharacterController>();
            if (characterCont != null)
            {
                characterCont.enabled = false;
            }

            _enemyDestroy.Fire(this);
        }
    }

    /// <summary>
    /// One node of an enemy's step table. Id is matched against the manager's marker, and each
    /// transition field holds the marker to move to for that outcome.
    /// </summary>
    public class Step
    {
        public int Id;
        public int TranstionWhenDone;
        public int TranstionWhenFail;
        public int TranstionWhenAddAction;

        public Step(int id, int transtionWhenDone)
        {
            Id = id;
            TranstionWhenDone = transtionWhenDone;
        }

        public Step(int id, int transtionWhenDone, int transtionWhenFail)
        {
            Id = id;
            TranstionWhenDone = transtionWhenDone;
            TranstionWhenFail = transtionWhenFail;
        }

        public Step(int id, int transtionWhenDone, int transtionWhenFail, int transtionWhenAddAction)
        {
            Id = id;
            TranstionWhenDone = transtionWhenDone;
            TranstionWhenFail = transtionWhenFail;
            TranstionWhenAddAction = transtionWhenAddAction;
        }
    }
}
