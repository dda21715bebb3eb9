/*
 * Scripted tutorial zombie built on BaseEnemyManager's step table. It waits idle until the raft
 * reaches point 1 and the player looks. It then plays two animations while closing in, attacks
 * repeatedly until a Fail or death, plays a final animation, and becomes a lootable container with
 * a pickup marker. Raft signals pause, slow and finally destroy the raft, and tutorial messages
 * are fired at steps 0, 3 and 5.
 */
using System.Collections.Generic;
using DefaultNamespace.Survival.Ai.Enemy.Interfaces;
using DG.Tweening;
using Markers.Models;
using Survival.Ai.Vehicles;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy.ZombieAI
{
    public class ManagerZombie : BaseEnemyManager
    {
        [Inject] private VehicleDestroy _vehicleDestroy;
        [Inject] private VehiclePause _vehiclePause;
        [Inject] private VehicleManagement _vehicleManagement;
        [Inject] private EventMessage _eventMessage;
        [Inject] private PlayerLookAt _lookAt;

        private bool _isArrived;

        /// <summary>
        /// Builds the table on first use, because StartEnemy reaches here before any transition is
        /// looked up.
        /// </summary>
        public override void ActionStart()
        {
            if (_sequence == null)
            {
                GenerateLogic();
            }

            switch (_markerForSequence)
            {
                // Step 0 only idles. It advances through OnLookAt, not through an animation
                // callback.
                case 0:
                    _eventMessage.Fire("Tutorial06.02", EventMessageType.Start);
                    _move.Idle();
                    break;
                case 1:
                    _move.StartAnimation(1, OnEndAnimation);
                    break;
                case 2:
                    _move.StartAnimation(2, OnEndAnimation);

                    // Movement starts alongside animation 2. Its end callback leads to the attack,
                    // while an AddAction result skips to step 4.
                    _move.MoveTo(4);

                    break;
                case 3:
                    _eventMessage.Fire("Tutorial06.03", EventMessageType.Start);
                    Debug.Log("Attack is beginning");
                    // The non-pulsing marker set on arrival is replaced by a pulsing one for the
                    // attack.
                    _damageable.DestroyEnemyMarker();
                    _damageable.CreateEnemyMarker(true);
                    _move.StartAnimation(3, OnEndAnimation);
                    _attack.MeleeAttack(_model.AttackRange.ToString(), ScoreDamage().ToString(),
                        _model.AttackSpeed.ToString(),
                        _model.Icon);
                    break;
                // Step 4 is reached by a Fail from the attack or directly from OnDie. The end of
                // its animation moves to step 5.
                case 4:
                    _damageable.DestroyEnemyMarker();
                    _attack.Stop();
                    _move.StartAnimation(4, OnEndAnimation);
                    break;
                // Step 5 has no table entry, so later action-done signals for this enemy are
                // ignored and the sequence ends here.
                case 5:
                    _eventMessage.Fire("Tutorial06.04", EventMessageType.Start);
                    MakePickable();

                    _damageable.CreateMarkerForPickUp();
                    _move.Stop();
                    break;
            }
        }

        /// <summary>
        /// Acts only while idle at step 0 after the raft has arrived. The Done is delayed one
        /// second, the raft is paused for 6, and the handler unsubscribes so it runs once.
        /// </summary>
        private void OnLookAt(Vector3 position, float time)
        {
            Debug.Log("marker=" + _markerForSequence);
            if (_markerForSequence != 0 || !_isArrived) return;
            DOVirtual.DelayedCall(1, () => { _actionDone.Fire(GetUid, TypeEndAction.Done); });

            _vehiclePause.Fire("Raft", 6);
            _lookAt.Unlisten(OnLookAt);
        }

        public override void StartEnemy()
        {
            base.StartEnemy();
            _lookAt.Listen(OnLookAt);
        }

        /// <summary>
        /// Unlike MakeDropContainer, this disables the capsule collider outright and leaves the
        /// CharacterController alone.
        /// </summary>
        private void MakePickable()
        {
            _dropContainer.enabled = true;
            _obj.layer = LayerMask.NameToLayer("DropContainer");
            var capsuleCol = _obj.GetComponent<CapsuleCollider>();
            if (capsuleCol != null)
            {
                capsuleCol.enabled = false;
            }

            _enemyDestroy.Fire(this);
        }

        /// <summary>
        /// Does not call the base, so the object is not destroyed through the fabric and stays for
        /// looting. After awarding experience it forces marker 4 and runs the death step directly.
        /// </summary>
        protected override void OnDie()
        {
            _barPanel.Show(false);
            _barPanel.AvailableToShow = false;
            _damageable.OnDie();
            _attack.Unlisten();
            _actionDone.Fire(GetUid, TypeEndAction.Done);
            _addExpirience.Fire(GetModel.Exp);
            _markerForSequence = 4;
            ActionStart();
        }

        private void OnEndAnimation()
        {
            _actionDone.Fire(GetUid, TypeEndAction.Done);
        }

        /// <summary>
        /// At point 1 the raft stops indefinitely and gets new settings, and the enemy is marked as
        /// arrived with a non-pulsing marker. At point 2 the raft is destroyed.
        /// </summary>
        protected override void OnVehicleMoved(string name, int point)
        {
            if (!name.Equals("Raft")) return;

            if (point == 1)
            {
                _vehiclePause.Fire("Raft", float.PositiveInfinity);
                _vehicleManagement.Fire("Raft", new VehiclesSpawingManager.VehicleChanges(0.4f, true));
                _isArrived = true;
                _damageable.CreateEnemyMarker(false);
            }

            if (point == 2)
            {
                _vehicleDestroy.Fire("Raft");
            }
        }

        /// <summary>
        /// Traced transitions: 0 Done goes to 1, 1 to 2, 2 Done to 3 or AddAction to 4, 3 Done back
        /// to 3 to repeat the attack and Fail to 4, and 4 to 5. Unset outcomes return to 0.
        /// </summary>
        private void GenerateLogic()
        {
            _sequence = new List<Step>
            {
                new Step(0, 1, 0), // Стоит и смотрит
                new Step(1, 2, 0),
                new Step(2, 3, 0, 4),
                new Step(3, 3, 4), // атаковать
                new Step(4, 5, 0),
            };
        }
    }
}
