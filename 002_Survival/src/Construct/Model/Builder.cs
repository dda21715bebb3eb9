using System.Collections.Generic;
using System.Linq;
using Acme.Cloud.DataService.Interfaces;
using Save.Models;
using Survival.Components;
using Survival.Models;
using UnityEngine;
using Zenject;

namespace Construct.Model
{
	/// <summary>
	/// The raft: the built sections on the grid and their objects in the world. Builds,
	/// dismantles, answers where pieces are, and saves to / loads from "Builder.Data".
	/// </summary>
	public class Builder
	{
		private const string DataKey = "Builder.Data";
		private const string TutorialKey = "Builder.Tutorial";
		private const float FloorThickness = 0.3f;
		private const string StationPrefix = "S";

		private readonly IDataService _data;
		private readonly Constructions _constructions;
		private readonly Stations _stations;
		private readonly DiContainer _container;
		private readonly Coordinates _coordinates = new Coordinates();
		private readonly List<Section> _sections = new List<Section>();
		private readonly Dictionary<string, GameObject> _objects = new Dictionary<string, GameObject>();
		private GameObject _root;

		public Builder(IDataService data, Constructions constructions, Stations stations, DiContainer container)
		{
			_data = data;
			_constructions = constructions;
			_stations = stations;
			_container = container;
		}

		/// <summary>
		/// Puts the section on the raft and its object in the world.
		/// </summary>
		public ConstructionInstance Create(Section section, Construction construction)
		{
			if (construction == null || _objects.ContainsKey(section.Uid)) return null;
			_sections.Add(section);
			var gameObject = new GameObject(construction.Uid);
			// The pieces stand under the raft's root, where the axe finds what it hits.
			if (_root == null)
			{
				_root = new GameObject("BuildFoundation");
				_root.tag = "BuildFoundation";
			}
			gameObject.transform.SetParent(_root.transform, false);
			gameObject.transform.position = section.Position;
			gameObject.transform.rotation = _coordinates.Orientation(section.Grid);
			// Floor pieces are what the player and the sharks find as the raft; the rest is a plain block.
			// A floor piece stands at sea level with its deck above it: one standing on it is out of the water.
			var collider = gameObject.AddComponent<BoxCollider>();
			if (section.Orientation == Air.Ground)
			{
				gameObject.layer = LayerMask.NameToLayer("Foundation");
				collider.size = new Vector3(1f, FloorThickness, 1f);
				collider.center = new Vector3(0f, FloorThickness / 2f, 0f);
			}
			var instance = gameObject.AddComponent<ConstructionInstance>();
			instance.Uid = section.Uid;
			instance.Element = section.Element;
			_objects.Add(section.Uid, gameObject);
			if (_stations.Find(section.Element) != null)
			{
				// A station piece carries its station component, on the layer where the action and a tap
				// find stations; its uid is the section's behind a one-letter prefix (the Christmas tree
				// finds its piece by dropping it).
				gameObject.layer = LayerMask.NameToLayer("Station");
				var station = gameObject.AddComponent<UIStationComponent>();
				station.Station = section.Element;
				station.Uid = StationPrefix + section.Uid;
				station.Icon = section.Element;
				_container.Inject(station);
				// The Christmas tree piece shows the toys hung on its station.
				if (_stations.Find(section.Element).Kind == "Christmas")
					gameObject.AddComponent<Survival.Views.Panels.ChristmasTreeView>();
			}
			return instance;
		}

		/// <summary>
		/// Builds the construction at the (grid) position; null when there is nothing to build.
		/// </summary>
		public ConstructionInstance Create(Construction construction, Air placement, Vector3 position, Quaternion rotation)
		{
			if (construction == null) return null;
			Section section = construction.GetSection(_coordinates.ToGrid(position), (int) rotation.eulerAngles.y);
			section.Orientation = placement;
			return Create(section, construction);
		}

		/// <summary>
		/// Whether the section would stand: a floor piece next to a floor piece, a centre piece
		/// on a free floor piece, an upper floor on something below or beside it.
		/// </summary>
		public bool HasSupport(Section section, SectionType type)
		{
			Grid grid = section.Grid;
			switch (type)
			{
				case SectionType.InWater:
					return true;
				case SectionType.Ground:
				case SectionType.InWaterConnected:
					return HasFloorBeside(grid);
				case SectionType.Center:
					return At(grid, Air.Ground) != null && At(grid, Air.Center) == null;
				default:
					return HasFloorBeside(grid) || _sections.Any(s => s.X == grid.X && s.Y == grid.Y && s.Z == grid.Z - 1);
			}
		}

		internal Section At(Grid grid, Air orientation)
		{
			return _sections.Find(s => s.X == grid.X && s.Y == grid.Y && s.Z == grid.Z && s.Orientation == orientation);
		}

		internal bool HasFloorBeside(Grid grid)
		{
			return _sections.Any(s => s.Orientation == Air.Ground && s.Z == grid.Z &&
			                          (s.X == grid.X && System.Math.Abs(s.Y - grid.Y) == 2 ||
			                           s.Y == grid.Y && System.Math.Abs(s.X - grid.X) == 2));
		}

		/// <summary>
		/// The position of a section placed as first that has nothing placed as second on it
		/// (e.g. a free floor piece); zero when the raft is empty.
		/// </summary>
		public Vector3 GetFreeSectionAir(Air first, Air second)
		{
			Section free = _sections.FirstOrDefault(s => s.Orientation == first && At(s.Grid, second) == null)
			               ?? _sections.FirstOrDefault(s => s.Orientation == first);
			return free == null ? Vector3.zero : free.Position;
		}

		public GameObject Find(string uid)
		{
			GameObject found;
			return _objects.TryGetValue(uid, out found) ? found : null;
		}

		/// <summary>
		/// Dismantles the section with this uid; false when there is none.
		/// </summary>
		public bool RemoveObject(string uid)
		{
			Section section = _sections.Find(s => s.Uid == uid);
			if (section == null) return false;
			_sections.Remove(section);
			GameObject gameObject;
			if (_objects.TryGetValue(uid, out gameObject))
			{
				_objects.Remove(uid);
				Object.Destroy(gameObject);
			}
			return true;
		}

		public bool IsBuild(string uid, int count)
		{
			return _sections.Count(s => s.Element == uid) >= count;
		}

		public bool IsItemAlreadyBuilded(string uid)
		{
			return _sections.Any(s => s.Element == uid);
		}

		/// <summary>
		/// Width of the raft along x in world units.
		/// </summary>
		public float GetRaftLengthByCoordX()
		{
			List<Section> floor = Floor();
			return floor.Count == 0 ? 0 : (floor.Max(s => s.X) - floor.Min(s => s.X)) / 2f + 1;
		}

		public float GetRaftLengthByCoordZ()
		{
			List<Section> floor = Floor();
			return floor.Count == 0 ? 0 : (floor.Max(s => s.Y) - floor.Min(s => s.Y)) / 2f + 1;
		}

		/// <summary>
		/// How far from the raft's middle things should keep: its farthest floor piece plus one.
		/// </summary>
		public float GetRecommenedDistance()
		{
			List<Section> floor = Floor();
			if (floor.Count == 0) return 1f;
			var middle = new Vector3(floor.Average(s => s.Position.x), 0, floor.Average(s => s.Position.z));
			return floor.Max(s => Vector3.Distance(new Vector3(s.Position.x, 0, s.Position.z), middle)) + 1f;
		}

		private List<Section> Floor()
		{
			return _sections.Where(s => s.Orientation == Air.Ground).ToList();
		}

		public void Save()
		{
			_data.SetObject(DataKey, new BuilderJson { Sections = _sections.ToList() });
		}

		/// <summary>
		/// Keeps the raft as it is at the end of the tutorial (once).
		/// </summary>
		public void SaveTutorial()
		{
			if (!_data.Has(TutorialKey))
				_data.SetObject(TutorialKey, new BuilderJson { Sections = _sections.ToList() });
		}

		/// <summary>
		/// Replaces the raft with the saved one.
		/// </summary>
		public void Load()
		{
			foreach (string uid in _objects.Keys.ToList())
				RemoveObject(uid);
			_sections.Clear();
			Add(_data.GetObject<BuilderJson>(DataKey));
		}

		/// <summary>
		/// Replaces the raft with the one kept at the end of the tutorial, where there is one.
		/// </summary>
		public void LoadTutorial()
		{
			if (!_data.Has(TutorialKey)) return;
			foreach (string uid in _objects.Keys.ToList())
				RemoveObject(uid);
			Add(_data.GetObject<BuilderJson>(TutorialKey));
		}

		private void Add(BuilderJson json)
		{
			if (json == null) return;
			foreach (Section section in json.Sections)
				Create(section, _constructions.Find(section.Element));
		}
	}
}
