/*
 * Builds IslandManager instances. Each one is created with new, field-injected from the DI
 * container, given a model and told to build its island under one shared "Islands" parent. For new
 * islands the model is randomized: type, distance, a position on a ring of radius 400, drop
 * containers and trash placement, while enemies are looked up by index. The tutorial island uses a
 * fixed type and distance, the first three containers and a single enemy. CreateFromModel rebuilds
 * an island from an existing model without any randomizing.
 */
using System;
using System.Collections.Generic;
using DefaultNamespace.Survival.Islands.Data;
using Survival;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace DefaultNamespace.Survival.Islands
{
    public class IslandsFabric
    {
        /// <summary>
        /// Radius of the ring on which island positions are placed, in world units.
        /// </summary>
        private const float RADIUS_EARTH = 400.0f;
        private float _lastAngle = 0;
        private Transform _parent;
        private readonly DiContainer _di;
        private readonly IslandsEnvironmentObjects _environmentObjects;
        private readonly EnemyOnIslands _enemyOnIslands;

        public IslandsFabric(DiContainer di, IslandsEnvironmentObjects environmentObjects, EnemyOnIslands enemyOnIslands)
        {
            _di = di;
            _environmentObjects = environmentObjects;
            _enemyOnIslands = enemyOnIslands;
        }

        /// <summary>
        /// Created lazily on first use so that all islands share one root transform.
        /// </summary>
        private Transform GetParent()
        {
            if (_parent == null)
            {
                _parent = new GameObject("Islands").transform;
            }

            return _parent;
        }

        public IslandManager CreateIsland(Index index, bool available)
        {
            IslandManager island = new IslandManager();
            // Injection must come before CreateIsland, which uses the injected fields.
            _di.Inject(island);

            IslandTypes type = GetRandomType();
            var model = new IslandModel(type, index, GetRandomDistance(type), GetRandomPosition(index.Arcipelago));
            model.Containers = CreateRandomContainers(_environmentObjects.GetAvailableDropContainers(type), _environmentObjects.GetMaxDropPlacesForIsland(type));
            model.Enemies = CreateEnemies(index, type);
            model.Trash = CreateTrash(_environmentObjects.GetAvailableTrash(),
                _environmentObjects.GetMaxTrashPlacesForIsland(type));
            model.Available = available;

            island.CreateIsland(model, GetParent());
            
            return island;
        }

        /// <summary>
        /// Fills the list with the same enemy instance EnemyCount times, capped at the island's
        /// enemy places. For example, a count of 5 with 3 places logs an error and yields 3.
        /// </summary>
        private List<Enemy> CreateEnemies(Index index, IslandTypes type)
        {
            int maxEnemies = _environmentObjects.GetMaxEnemiesPlacesForIsland(type);
          
            EnemyOnIsland enemyOnIsland = _enemyOnIslands.Get(index);

            Enemy requiredEnemy = _environmentObjects.GetAvailableEnemies().Find(
                e => e.Uid == enemyOnIsland.EnemyUid);

            Debug.Log("create island enemies");
            List<Enemy> enemies = new List<Enemy>();
            int enemyCount = enemyOnIsland.EnemyCount;
            if (enemyCount > maxEnemies)
            {
                Debug.LogErrorFormat("Врагов больше чем мест для них !!! Для острова '{0}', и индекса = {1}\n Врагов - {2}, мест - {3}",type.ToString(), index.GetUid(), enemyCount,maxEnemies);
                enemyCount = maxEnemies;
            }
            
            for (int i = 0; i < enemyCount; i++)
            {
                enemies.Add(requiredEnemy);
            }

            return enemies;
        }

        /// <summary>
        /// Picks between 2 and maxPlaces containers; maxPlaces+1 is used because the int
        /// Random.Range excludes its upper bound. With fewer than 2 places it picks exactly 1. For
        /// example, maxPlaces 4 gives 2, 3 or 4. The same container may be picked more than once.
        /// </summary>
        private List<DropContainersForIsland> CreateRandomContainers(List<global::Survival.Components.DropContainerComponent> availableDropContainers, int maxPlaces)
        {
            List<DropContainersForIsland> containers = new List<DropContainersForIsland>();
            int amount = maxPlaces >= 2 ? UnityEngine.Random.Range(2,maxPlaces+1) : 1;
            Debug.Log("create drop containers, amount=" + amount);
            int countContainerClose = 0;
            for (int i = 0; i < amount; i++)
            {
                int random = UnityEngine.Random.Range(0, availableDropContainers.Count);
                if (availableDropContainers[random].Type ==
                    DropContainerManager.Container.ContainerType.StorageClose)
                {
                    // The counter also grows on closed first draws that the loop below then
                    // replaces, so it counts closed draws rather than closed containers kept.
                    countContainerClose++;
                }

                // Past two closed storages a closed one is drawn again until another kind comes up.
                while (countContainerClose > 2 && availableDropContainers[random].Type ==
                       DropContainerManager.Container.ContainerType.StorageClose &&
                       availableDropContainers.Exists(x => x.Type != DropContainerManager.Container.ContainerType.StorageClose))
                {
                    random = UnityEngine.Random.Range(0, availableDropContainers.Count);
                }
                DropContainersForIsland drop = new DropContainersForIsland();
                drop.Container = availableDropContainers[random];


                containers.Add(drop);
            }

            return containers;
        }

        /// <summary>
        /// The random index is cast straight to the enum, which yields a member when the values run
        /// 0..N-1.
        /// </summary>
        private IslandTypes GetRandomType()
        {
            int random = UnityEngine.Random.Range(0, Enum.GetNames(typeof(IslandTypes)).Length);
            return (IslandTypes) random;
        }

        /// <summary>
        /// Distance ranges per type. The int Random.Range excludes its upper bound, so Sandbank
        /// gives 1000..1149.
        /// </summary>
        private int GetRandomDistance(IslandTypes type)
        {
            switch (type)
            {
                case IslandTypes.Sandbank: return UnityEngine.Random.Range(1000, 1150);
                case IslandTypes.Sandbank2: return UnityEngine.Random.Range(950, 1250);
                case IslandTypes.Sandbank3: return UnityEngine.Random.Range(950, 1250);
                case IslandTypes.Sandbank4: return UnityEngine.Random.Range(850, 1200);
                case IslandTypes.Sandbank5: return UnityEngine.Random.Range(800, 1300);
                case IslandTypes.Sandbank6: return UnityEngine.Random.Range(1000, 1100);
                case IslandTypes.Sandbank7: return UnityEngine.Random.Range(800, 1100);
                case IslandTypes.Sandbank8: return UnityEngine.Random.Range(1000, 1150);
                case IslandTypes.Sandbank9: return UnityEngine.Random.Range(800, 1250);
                case IslandTypes.Sandbank10: return UnityEngine.Random.Range(1200, 1250);
                case IslandTypes.Container2: return UnityEngine.Random.Range(800, 950);
                case IslandTypes.Container3: return UnityEngine.Random.Range(900, 1050);
              
                    default: return UnityEngine.Random.Range (1000, 1200);
            }
        }

        /// <summary>
        /// Archipelago 2 uses angles 0..119 degrees and all others use 120..359. A candidate point
        /// on the 400-unit ring is accepted when a 60-unit sphere there overlaps at most two
        /// colliders. After 200 failed tries it throws. For example, angle 90 gives about (0, 0,
        /// 400).
        /// </summary>
        private Vector3 GetRandomPosition(int archipelago)
        {
            Vector3 res;

            const float degreeToRadian = Mathf.PI / 180.0f;

            int minAngle = 120;
            int maxAngle = 360;


            if (archipelago == 2)
            {
                minAngle = 0;
                maxAngle = 120;
            }


            for (int k = 0; k < 200; k++)
            {
                // Calculate sector position for angle ran
                float angle = UnityEngine.Random.Range(minAngle, maxAngle);
                res = new Vector3(RADIUS_EARTH * Mathf.Cos(angle * degreeToRadian), 0.0f,
                    RADIUS_EARTH * Mathf.Sin(angle * degreeToRadian));

                Collider[] colliders = Physics.OverlapSphere(res, 60);
                if (colliders.Length <= 2)
                {
                    D.Plain( new  object[]
                       {"Новый остров соприкасается с чем-то лишним. Угол острова = " + angle + ". Переделываем."}).Red.Log();
                    return res;
                }
            }
            
                throw new Exception("Cant't GetRandomPosition() for island.");
        }

        /// <summary>
        /// Uses the model's stored type, position and lists as they are.
        /// </summary>
        public IslandManager CreateFromModel(IslandModel model)
        {
            IslandManager island = new IslandManager();
            _di.Inject(island);

            island.CreateIsland(model, GetParent());

            return island;
        }

        public IslandManager CreateTutorialIsland()
        {
            IslandManager island = new IslandManager();
            _di.Inject(island);

            var type = IslandTypes.Sandbank2;

            // Uses archipelago 0's angle range and a fixed distance of 900.
            var model = new IslandModel(type, Index.GetTutorial(), 900, GetRandomPosition(0));
            model.Containers = CreateTutorialContainers(type);
            model.Enemies = CreateTutorialEnemyForIsland(_environmentObjects.GetAvailableEnemies());
            model.Trash = CreateTrash(_environmentObjects.GetAvailableTrash(), _environmentObjects.GetMaxTrashPlacesForIsland(type));
            model.Available = true;
            island.CreateIsland(model, GetParent());

            return island;
        }

        /// <summary>
        /// Builds a weighted pool in which each uid appears Probability times, then places draws at
        /// distinct places 0..maxTrash-1. Draws that hit a taken place are discarded. After
        /// maxTrash*3 draws it stops, so fewer than maxTrash pieces may be placed. For example,
        /// weights A:3 and B:1 give A a 3-in-4 chance per piece.
        /// </summary>
        private List<TrashForIsland> CreateTrash(List<IslandsEnvironmentObjects.Trashes> trashes, int maxTrash)
        {
            List<string> trashList = new List<string>();

            foreach (IslandsEnvironmentObjects.Trashes trash in trashes)
            {
                for (int i = 0; i < trash.Probability; i++)
                {
                    trashList.Add(trash.Uid);
                }
            }

            //Догенерим еще кучу рандомного мусора, который соответствует пробабилити, и разлетим его по рандомным ячейкам
            List<TrashForIsland> res = new List<TrashForIsland>();

            for (int i = 0, j = 0; i < maxTrash && j < maxTrash * 3; j++)
            {
                int random = UnityEngine.Random.Range(0, trashList.Count);
                int randomPlace = UnityEngine.Random.Range(0, maxTrash);
                if (res.FindIndex(x => x.Place == randomPlace) == -1)
                {
                    var flyTrash = new TrashForIsland(trashList[random], randomPlace);
                    res.Add(flyTrash);
                    i++;
                }
            }

            return res;
        }

        /// <summary>
        /// Takes entries 0, 1 and 2 of the type's available containers in that order, so the list
        /// needs at least three entries.
        /// </summary>
        public List<DropContainersForIsland> CreateTutorialContainers(IslandTypes type)
        {
            var containers = _environmentObjects.GetAvailableDropContainers(type);

            List<DropContainersForIsland> res = new List<DropContainersForIsland>();

            int count = 3;

            int[] nums = {0, 1, 2};

            for (int i = 0; i < count; i++)
            {
                var drop = new DropContainersForIsland();
                drop.Container = containers[nums[i]];
                res.Add(drop);
            }

            return res;
        }

        /// <summary>
        /// The second available enemy becomes the single tutorial enemy.
        /// </summary>
        private List<Enemy> CreateTutorialEnemyForIsland(List<Enemy> availableEnemies)
        {
            List<Enemy> enemies = new List<Enemy>();
            Enemy enemy = availableEnemies[1];
            enemies.Add(enemy);
            return enemies;
        }
    }
}
