/*
 * Displays an IStorage as pooled item cells. Initialize sizes the pool to storage.Length by hiding
 * every cell, then reactivating or instantiating as many as needed. Refresh copies each storage
 * cell's thing, quantity, durability and selection into the cell at the same index. Listen binds
 * click callbacks carrying that index, so Initialize must run before Refresh and Listen.
 */
namespace Survival.Widgets {
  using Acme.Helpers;
  using Containers;
  using Containers.Models;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using UnityEngine;
  using Zenject;

  public class UIContainerDisplay : MonoBehaviour {

    [SerializeField] private UIItemCell _prefab;
    public readonly List<UIItemCell> _cells = new List<UIItemCell>();
    private IStorage _storage;

    [Inject] private DiContainer _di;

    private Transform _container;
    
    public void Initialize(IStorage storage) {
      _storage = storage;
      _container = transform;
      Build(storage.Length);
    }

    /// <summary>
    /// Every cell is hidden first. Each Get then takes the lowest-index inactive cell, so the first
    /// count cells end up active. With 5 pooled cells and count 3, cells 0 to 2 are reused and 3 to
    /// 4 stay hidden. With count 7, all five are reused and two are created.
    /// </summary>
    private void Build(int count) {
      foreach(var fragment in _cells) {
        fragment.Deactivate();
      }
      
      for(var i = 0; i < count; i++) {
        var fragment = Get();
        fragment.Clear();
        fragment.Activate();
      }
    }

    private UIItemCell Get() {
      // FirstOrDefault yields null when every cell is active, and ?? then creates a new one.
      return _cells.FirstOrDefault(x => !x.gameObject.activeSelf) ?? Create();
    }

    private UIItemCell Create() {
      var newObject = Instantiate(_prefab, _container, false).GetComponent<UIItemCell>();
      // The new instance is passed through the container so that its [Inject] fields get filled.
      _di.InjectGameObject(newObject.gameObject);
      
      _cells.Add(newObject);
      return newObject;
    }

    public void Refresh() {
      // Refresh assumes the pool has at least as many cells as storage.Cells. Build sized the pool
      // from storage.Length.
      for(var i = 0; i < _storage.Cells.Length; i++) {
        var cell = _storage.Cells[i];
        var card = _cells[i];
        
        if(cell.Thing == null) {
          card.Clear();
          card.Deselect();
        }else{
          card.Set(cell.Thing.Icon, cell.Quantity.ToString(), cell.DurabilityPercent);
          
          if(cell.Selected) {
            card.Select();
          }else{
            card.Deselect();
          }
        }
      }
    }

    public void Listen(Action<int> onClick) {
      // Hidden pool cells beyond the storage size are bound as well.
      for(int i = 0; i < _cells.Count; i++) {
        _cells[i].Listen(i,onClick);
      }
    }

    public void Unlisten() {
      foreach(var a in _cells) {
        a.Unlisten();
      }
    }
  }
}
