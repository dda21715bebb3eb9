/*
 * Spawns enemies from prefabs, keeps a live registry of their AI managers keyed by GameObject
 * instance id, and tears them down. Create builds the GameObject, attaches a loot container,
 * creates a health bar and a manager chosen by TypeManager, then registers the manager and starts
 * it. Initialize should run first so spawned enemies are grouped under the shared "Enemies"
 * parent. Destroy and DestroyAllEnemies undo these steps and fire either the kill statistic or the
 * destroy signal. GetManager, GetManagers and HasManager all read the same registry.
 */
using System;
using System.Collections.Generic;
using DamageSystem.HelthBar;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using DefaultNamespace.Survival.Ai.Enemy.ZombieCommando;
using DefaultNamespace.Survival.Ai.Enemy.ZombieCommandoOnRaft;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldier;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSoldierWalking;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerAI;
using DefaultNamespace.Survival.Ai.Enemy.ZombieSwimmerOnRaft;
using DefaultNamespace.Survival.Ai.EnemyShark;
using Statistics.Signals;
using Survival.Controllers;
using Survival.Signals;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Ai.Enemy
{
    public class EnemyFabric : IInitializable
    {
        private readonly UIModelEnemy _modelEnemy;
        private readonly EnemyModels _enemy;
        private readonly DiContainer _di;
        private readonly HealthBarManager _barManager;
        private readonly StatisticsInc _statisticsInc;
        private readonly DropContainerManager _containerManager;
        private readonly EnemyDestroy _enemyDestroy;
        
        /// <summary>
        /// Created in Initialize; every spawned enemy is parented here, so the scene hierarchy
        /// stays grouped.
        /// </summary>
        private Transform _parent;
        /// <summary>
        /// Keyed by the enemy GameObject's instance id, the same id that the loot container's
        /// OnDestroy handler passes to Destroy.
        /// </summary>
        private Dictionary<int, BaseEnemyManager> _enemies;
        
        public EnemyFabric(UIModelEnemy modelEnemy, EnemyModels enemy, HealthBarManager barManager, DiContainer di, StatisticsInc statisticsInc, 
            DropContainerManager containerManager, EnemyDestroy enemyDestroy)
        {
            _modelEnemy = modelEnemy;
            _enemy = enemy;
            _di = di;
            _barManager = barManager;
            _statisticsInc = statisticsInc;
            _containerManager = containerManager;
            _enemyDestroy = enemyDestroy;
            _enemies = new Dictionary<int, BaseEnemyManager>();
        }

        public void Initialize()
        {
            CreateParent();
        }
        
        private void CreateParent()
        {
            _parent = new GameObject("Enemies").transform;
        }

        /// <summary>
        /// Spawns at the world origin with no rotation; the three-argument overload defaults only
        /// the rotation.
        /// </summary>
        public BaseEnemyManager Create(string uid, TypeManager typeManager)
        {
            return Create(uid, typeManager, Vector3.zero, Vector3.zero);
        }
        
        public BaseEnemyManager Create(string uid, TypeManager typeManager, Vector3 point)
        {
            return Create(uid, typeManager, point, Vector3.zero);
        }
        
        public BaseEnemyManager Create(string uid, TypeManager typeManager, Vector3 point, Vector3 angle)
        {
            // A null or empty uid spawns nothing and returns null, so callers must check the
            // result.
            if (string.IsNullOrEmpty(uid))
            {
                return null;
            }

            // The prefab is instantiated through the container so that its components get
            // injected, then activated explicitly before it is positioned and parented.
            var newEnemy = _di.InstantiatePrefab(_modelEnemy.Get(uid));
            newEnemy.SetActive(true);
            newEnemy.transform.position = point;
            newEnemy.transform.eulerAngles = angle;
            newEnemy.transform.SetParent(_parent);
            
            // Spear's raycast recognises an enemy by this tag and layer: its mask includes the
            // "Enemy" layer, and a hit counts only when the collider's tag is "Enemy".
            newEnemy.tag = "Enemy";
            newEnemy.layer = LayerMask.NameToLayer("Enemy");

            // The stats model and the prefab share the same uid. GetManager throws for TypeManager
            // values it has no case for, and by then the GameObject already exists.
            var model = _enemy.Get(uid);
            var mng = GetManager(typeManager);
            var health = _barManager.Create(newEnemy);

            // The loot container sits on the enemy object itself. It is injected and then
            // disabled, and PickupContainer later finds it with a cast and opens it through
            // DropContainerManager.
            var containerDrop = newEnemy.AddComponent<global::Survival.Components.DropContainerComponent>();
            containerDrop.Type = global::Survival.Controllers.DropContainerManager.Container.ContainerType.Enemy;
            containerDrop.Uid = model.ContainerId;
            _di.Inject(containerDrop);
            containerDrop.enabled = false;
            _containerManager.CreateContainer(newEnemy);
            // When the container is destroyed, the enemy is removed as a player kill.
            containerDrop.OnDestroy += () =>
            {
                Destroy(newEnemy.GetInstanceID(), true);
            };
            
            
            // The manager receives the object, model and health bar before it is registered and
            // started, so it is fully set up when StartEnemy runs.
            mng.Initialiaze(newEnemy, model ,health);
            _enemies.Add(newEnemy.GetInstanceID(), mng);
            Debug.Log("create");
            mng.StartEnemy();

            return mng;
        }

        /// <summary>
        /// Removes one enemy by instance id. With player true and a known id, only the kill
        /// statistic fires; otherwise the destroy signal fires with the manager. After that the
        /// health bar is removed, the GameObject is destroyed if it still exists, and the manager
        /// is cleared and dropped from the registry.
        /// </summary>
        public void Destroy(int uid, bool player)
        {
            try
            {
                if (player && _enemies.ContainsKey(uid))
                    _statisticsInc.Fire("player.enemyKills");
                else
                    _enemyDestroy.Fire(_enemies[uid]);
                
                // An unknown id (a second Destroy for the same enemy, as its loot container goes
                // with it) counts no kill, throws KeyNotFoundException and is logged.
                _barManager.Remove(_enemies[uid].GetObject);
                if (_enemies[uid].GetObject != null)
                    GameObject.Destroy(_enemies[uid].GetObject);
                if (_enemies.ContainsKey(uid))
                {
                    _enemies[uid].Clear();
                    _enemies.Remove(uid);
                }
                    
            }
            catch (KeyNotFoundException e)
            {
                Debug.LogError("[EnemyFabric.Destroy] Not key " + e.Message);
            }
        }

        /// <summary>
        /// Tears down every registered enemy without counting kills. For each one it removes the
        /// health bar, fires the destroy signal, destroys the object and calls Clear.
        /// </summary>
        public void DestroyAllEnemies()
        {
            lock (_enemies)
            {
                try
                {
                    foreach (var key in _enemies.Keys)
                    {
                        if (_enemies.TryGetValue(key, out BaseEnemyManager enemyManager))
                        {
                            _barManager.Remove(enemyManager.GetObject);

                            _enemyDestroy.Fire(enemyManager);
                            
                            if (enemyManager.GetObject != null)
                            GameObject.Destroy(enemyManager.GetObject);

                            enemyManager.Clear();
                        }
                    }
                }
                catch (InvalidOperationException e)
                {
                    // If the dictionary changes during the loop, its enumerator throws and the
                    // remaining enemies are skipped, but the dictionary is still cleared below.
                    Debug.LogError("[EnemyFabric]" + e.Message);
                }

                _enemies.Clear();
            }
            
        }

        public BaseEnemyManager GetManager(int uid)
        {
            return _enemies.TryGetValue(uid, out var mng) ? mng : null;
        }
        
        /// <summary>
        /// Returns the live dictionary rather than a copy, so callers see later spawns and removals
        /// and can modify it.
        /// </summary>
        public Dictionary<int, BaseEnemyManager> GetManagers()
        {
            return _enemies;
        }

        /// <summary>
        /// A linear scan that compares each manager's GetTruncateUid with uid and logs every pair;
        /// it returns true on the first match.
        /// </summary>
        public bool HasManager(string uid)
        {
            foreach (var enemy in _enemies)
            {
                Debug.Log(enemy.Value.GetTruncateUid + "," + uid);
                if (enemy.Value.GetTruncateUid.Equals(uid))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Maps each TypeManager value to a new manager instance and injects its dependencies;
        /// values without a case throw ArgumentOutOfRangeException.
        /// </summary>
        private BaseEnemyManager GetManager(TypeManager type)
        {
            BaseEnemyManager mng;
            switch (type)
            {
                case TypeManager.ZombieTutorial :
                    mng = new ManagerZombie();
                    break;
                case TypeManager.ZombieSwimmer:
                    mng = new ManagerSwimmer();
                    break;
                case TypeManager.ZombieSwimmerOnRaft:
                    mng = new ManagerSwimmerOnRaft();
                    break;
                case TypeManager.ZombieCommando:
                    mng = new ManagerCommando();
                    break;
                case TypeManager.ZombieCommandoOnRaft:
                    mng= new ManagerCommandoOnRaft();
                    break;
                case TypeManager.ZombieSoldier:
                    mng = new ManagerZombieSoldier();
                    break;
                case TypeManager.ZombieWalking:
                    mng = new ManagerZombieSoldierWalking();
                    break;
                case TypeManager.Shark:
                    mng = new ManagerEnemyShark();
                    break;
                default:
                    throw new ArgumentOutOfRangeException(
                        "Не определено создание менеджера врага в EnemyFabric", type,
                        null);
            }

            _di.Inject(mng);
            return mng;
        }
    }
}
