/*
 * Creates zombies for an island and remembers them, so RemoveAllEnemies can destroy exactly those
 * zombies through the enemy fabric. Pause signals are forwarded to every manager the fabric holds.
 */
using System.Collections.Generic;
using Acme.Gui.Signals;
using DefaultNamespace.Survival.Ai.Enemy;
using ModestTree;
using UnityEngine;

namespace Survival.Ai
{
    public class EnemySpawingManagerForIsland
    {
        private readonly EnemyFabric _enemyFabric;
        private readonly Pause _pauseInGame;
        /// <summary>
        /// Holds only enemies created through CreateZombieForIsland; it is emptied by
        /// RemoveAllEnemies.
        /// </summary>
        private List<BaseEnemyManager> _enemies = new List<BaseEnemyManager>();
        
        public EnemySpawingManagerForIsland(
            EnemyFabric enemyFabric,
            Pause pauseInGame)
        {
            _enemyFabric = enemyFabric;
            _pauseInGame = pauseInGame;
            
            Listen();
        }

        private void Listen()
        {
            _pauseInGame.Listen(OnPauseInGame);
        }

        private void OnPauseInGame(bool isPause)
        {
            // Like the main spawning manager, this pauses or resumes every fabric enemy, not just
            // the island ones.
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
        }

        public BaseEnemyManager CreateZombieForIsland(string id, TypeManager type, Vector3 pos, Vector3 angle)
        {
            // The fabric creates the enemy; recording it here is what lets RemoveAllEnemies find
            // it later.
            var enemy = _enemyFabric.Create(id, type, pos, angle);
            _enemies.Add(enemy);
            return enemy;
        }

        public void RemoveAllEnemies()
        {
            // With no tracked enemies, the method returns without logging or calling the fabric.
            if (_enemies == null || (_enemies.IsEmpty()))
            {
                return;
            }

            Debug.Log($"enemy destroy {_enemies.Count}");
            
            // Each enemy is destroyed through the fabric by its GameObject instance id, then the
            // list is cleared.
            foreach (var enemy in _enemies)
            {
                _enemyFabric.Destroy(enemy.GetObject.GetInstanceID(), false );
            }

            _enemies.Clear();
        }
    }
}
