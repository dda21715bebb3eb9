using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DefaultNamespace.Survival.Ai.Enemy;
using DefaultNamespace.Survival.Ai.Enemy.ZombieAI;
using DefaultNamespace.Survival.Ai.EnemyShark;
using DefaultNamespace.Survival.Islands;
using Other;
using Survival.Ai.Enemy;
using Survival.Components;
using Survival.Controllers;
using Survival.Ux;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Installers
{
	/// <summary>
	/// The world's prefabs, which the editor keeps in the enemy and island assets: here prefab
	/// bodies (no art, not in the scene) carrying the components each one runs on, put into the
	/// assets' prefab lists by reference. Like the assets, they are made once a run and kept
	/// through scene loads (saves point at them by instance id).
	/// </summary>
	public static class WorldPrefabs
	{
		private static readonly string[] Zombies =
		{
			"ZombieSwimmer", "ZombieCommando", "ZombieSwimmerOnRaft", "ZombieCommandoOnRaft", "ZombieSoldier",
			"ZombieSoldierWalking"
		};

		private static Object _enemies, _islands;

		public static void FillEnemies(UIModelEnemy enemies)
		{
			if (_enemies == enemies) return;
			_enemies = enemies;
			GameObject shark = Template("Shark", typeof(SharkMove), typeof(SharkAttack), typeof(Waypoints),
				typeof(BaseDamageableView));
			LayerMask raft = LayerMask.GetMask("Foundation");
			Overwrite(shark.GetComponent<SharkMove>(), "{\"_normalDeep\":3}");
			Overwrite(shark.GetComponent<SharkAttack>(), "{\"_delayForNextAttack\":60,\"_timeForDestroyRaft\":20}");
			Set(shark.GetComponent<SharkMove>(), "_layerForAttack", raft);
			Set(shark.GetComponent<SharkAttack>(), "_layerForAttack", raft);

			var prefabs = new List<GameObject> { shark, Zombie("ZombieTutorial", typeof(ZombieAdamagable)) };
			prefabs.AddRange(Zombies.Select(uid => Zombie(uid, typeof(BaseDamageableView))));
			Overwrite(enemies, "{\"EnemyPrefabs\":[" + string.Join(",",
				prefabs.Select(p => "{\"Uid\":\"" + p.name + "\",\"Prefab\":" + Reference(p) + "}")) + "]}");
		}

		/// <summary>
		/// One island body for every kind: a player point, a hidden return boat, the ground and the
		/// places for loot, enemies, trash and resources. Two kinds of loot box, a coin chest, four of
		/// trash (a rock among them) and two floating resources.
		/// </summary>
		public static void FillIslands(IslandPrefabs islands, IslandsEnvironmentObjects environment, TrashPrefabs trash)
		{
			if (_islands == islands) return;
			_islands = islands;
			GameObject island = Template("Island", typeof(IslandGameObject), typeof(EnvironmentModel));
			island.GetComponent<IslandGameObject>().PlayerPoint = Child(island, "PlayerPoint", new Vector3(0f, 1f, 0f)).transform;
			Child(island, "Boat", new Vector3(0f, 0f, -20f)).AddComponent<BoatView>();
			GameObject ground = Child(island, "Ground", Vector3.zero);
			ground.layer = LayerMask.NameToLayer("Island");
			ground.AddComponent<BoxCollider>().size = new Vector3(60f, 1f, 60f);
			Overwrite(island.GetComponent<EnvironmentModel>(), "{" +
				"\"_placesForDropContainers\":" + Places(island, "Loot", 4, 8f) + "," +
				"\"_placesForEnemy\":" + Places(island, "Enemy", 2, 12f) + "," +
				"\"_placesForTrash\":" + Places(island, "Trash", 3, 16f) + "," +
				"\"_placesForResources\":" + Places(island, "Resource", 3, 10f) + "}");
			Overwrite(islands, "{\"_prefabs\":[" + string.Join(",", Enum.GetValues(typeof(IslandTypes)).Cast<int>()
				.Select(type => "{\"Type\":" + type + ",\"Prefab\":" + Reference(island.GetComponent<IslandGameObject>()) + "}")) + "]}");

			var boxes = new[]
			{
				Box("IslandBox", DropContainerManager.Container.ContainerType.StorageOpen),
				Box("IslandChest", DropContainerManager.Container.ContainerType.StorageClose),
				Box("IslandCrate", DropContainerManager.Container.ContainerType.StorageOpen),
				Box("DublonStatic", DropContainerManager.Container.ContainerType.Dublon)
			};
			var resources = new[] { Resource("FloatingPlank"), Resource("FloatingThatch") };
			Overwrite(environment, "{\"_dropContainers\":[" + string.Join(",", boxes.Select(b =>
					"{\"Container\":" + Reference(b) + ",\"AvailableForIslands\":[" +
					string.Join(",", Enum.GetValues(typeof(IslandTypes)).Cast<int>()) + "]}")) + "]," +
				"\"_resourcesOnIsland\":[" + string.Join(",", resources.Select(Reference)) + "]}");

			Overwrite(trash, "{\"Prefabs\":[" + string.Join(",", new[] { "Barrel", "Crate", "Tire", "Rock" }.Select(uid =>
				"{\"Uid\":\"" + uid + "\",\"Prefab\":" + Reference(uid == "Rock" ? Rock() : Template(uid, typeof(BoxCollider))) + "}")) + "]}");
		}

		private static GameObject Zombie(string uid, Type view)
		{
			return Template(uid, typeof(ZombieMove), typeof(ZombieAttack), view);
		}

		private static DropContainerComponent Box(string uid, DropContainerManager.Container.ContainerType type)
		{
			var box = Template(uid, typeof(BoxCollider), typeof(DropContainerComponent)).GetComponent<DropContainerComponent>();
			box.gameObject.layer = LayerMask.NameToLayer("DropContainer");
			box.Uid = uid;
			box.Type = type;
			return box;
		}

		/// <summary>
		/// A rock that the pickaxe mines for stone, standing a metre out of the ground.
		/// </summary>
		private static GameObject Rock()
		{
			GameObject rock = Template("Rock", typeof(BoxCollider), typeof(ResourcesId));
			rock.GetComponent<BoxCollider>().size = new Vector3(1f, 3f, 1f);
			rock.tag = "Resources";
			rock.GetComponent<ResourcesId>().Uid = "Stone";
			return rock;
		}

		private static PickableComponent Resource(string uid)
		{
			var resource = Template(uid + "OnIsland", typeof(SphereCollider), typeof(PickableComponent)).GetComponent<PickableComponent>();
			resource.Uid = uid;
			return resource;
		}

		/// <summary>
		/// A prefab body with the given components; an enemy body also gets its animator, sound
		/// source, collider, and its view's base transform.
		/// </summary>
		private static GameObject Template(string name, params Type[] components)
		{
			GameObject template = Engine.Prefab<Transform>().gameObject;
			template.name = name;
			foreach (Type type in components)
			{
				template.AddComponent(type);
			}

			var view = template.GetComponent<BaseDamageableView>();
			if (view != null)
			{
				template.AddComponent<Animator>();
				template.AddComponent<AudioSource>();
				template.AddComponent<CapsuleCollider>();
				view.BaseTransform = template.transform;
			}

			return template;
		}

		private static GameObject Child(GameObject parent, string name, Vector3 position)
		{
			var child = new GameObject(name);
			child.transform.SetParent(parent.transform, false);
			child.transform.localPosition = position;
			return child;
		}

		/// <summary>
		/// Count child points spread on a circle of the radius, as a JSON array of references.
		/// </summary>
		private static string Places(GameObject parent, string name, int count, float radius)
		{
			var places = new List<string>();
			for (int i = 0; i < count; i++)
			{
				float angle = Mathf.PI * 2f * i / count;
				places.Add(Reference(Child(parent, name + i,
					new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius)).transform));
			}

			return "[" + string.Join(",", places) + "]";
		}

		private static string Reference(Object target)
		{
			return "{\"instanceID\":" + target.GetInstanceID() + "}";
		}

		/// <summary>
		/// A serialized field JSON does not reach (a layer mask keeps its bits in a private field).
		/// </summary>
		private static void Set(Component target, string field, object value)
		{
			target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
		}

		private static void Overwrite(object target, string json)
		{
			JsonUtility.FromJsonOverwrite(json, target);
		}
	}
}
