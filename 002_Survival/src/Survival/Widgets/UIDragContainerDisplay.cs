/*
 * The drag-enabled version of the pooled cell display. Each created cell also gets an
 * ItemObjectDescription component, kept in _descriptions at the same index as its cell in Cells.
 * Initialize hides and reuses or creates cells up to storage.Length. Refresh writes each storage
 * cell's thing into the matching description, and writes icon, quantity, durability, availability
 * and selection into the cell. Listen gives every cell its index, the click and drag callbacks,
 * the shared drag item and the storage.
 */
namespace Survival.Widgets {
  using Acme.Helpers;
  using Containers;
  using Containers.Models;
  using InteractableDescription.Views;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using Zenject;

  public class UIDragContainerDisplay : MonoBehaviour {

    [SerializeField] private UIDragItemCell _prefab;
    public readonly List<UIDragItemCell> Cells = new List<UIDragItemCell>();
    private IStorage _storage;

    [Inject] private DiContainer _di;

    private Transform _container;

    private List<ItemObjectDescription> _descriptions = new List<ItemObjectDescription>();
    
    public void Initialize(IStorage storage) {
      _storage = storage;
      _container = transform;
      Build(storage.Length);
    }

    /// <summary>
    /// Cells are hidden and then reactivated from the lowest index up, so the first count entries
    /// of Cells are the visible ones.
    /// </summary>
    private void Build(int count) {
      foreach(var fragment in Cells) {
        fragment.Deactivate();
      }
      
      for(var i = 0; i < count; i++) {
        var fragment = Get();
        fragment.Clear();
        fragment.Activate();
      }
    }

    private UIDragItemCell Get() {
      // When no inactive cell remains, FirstOrDefault returns null and a new cell is created.
      return Cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
    }

    private UIDragItemCell Create() {
      var newObject = UnityEngine.Object.Instantiate(_prefab, _container, false);
      // The description is added before InjectGameObject runs, so it is injected along with the
      // prefab's own components.
      ItemObjectDescription component = newObject.gameObject.AddComponent<ItemObjectDescription>();
      _descriptions.Add(component);

      _di.InjectGameObject(newObject.gameObject);

      // Cells and _descriptions are appended only here, together, which keeps index i of both
      // lists on the same cell.
      Cells.Add(newObject);

      return newObject;
    }

    public void Refresh() {
      for(var i = 0; i < _storage.Cells.Length; i++) {
        var cell = _storage.Cells[i];
        
        if(cell.Thing == null) {
          Cells[i].Clear();
          // An empty storage cell clears the description too, so it no longer refers to the
          // removed thing.
          _descriptions[i].SetItem(null);
        }else{
          _descriptions[i].SetItem(cell.Thing);
          // A thing without an icon still updates the description, but the cell keeps its previous
          // visuals and selection.
          if (Cells[i] == null || cell == null || cell.Thing.Icon == null)
            continue;
          Cells[i].Set(cell.Thing.Icon, cell.Quantity.ToString(), cell.DurabilityPercent, cell.IsAvailable);
          if (cell.Selected)
          {
            Cells[i].Select();
          }
          else
          {
            Cells[i].Deselect();
          }
        }
      }
    }

    public void Listen(Action<int, IStorage> onClick, Action<int, IStorage> onDrag, UIDragItem dragItem) {
      for(int i = 0; i < Cells.Count; i++) {
        // Passing the storage along with the index lets the callbacks tell which container a click
        // or drag came from.
        Cells[i]
          .Listen(i, onClick, onDrag, dragItem, _storage);
      }
    }

    public void Unlisten() {
      foreach(var a in Cells) {
        a.Unlisten();
      }
    }
  }
}
