/*
 * Forwards bonfire slot state to an array of slot widgets by index. Each setter passes its values
 * straight to the slot at that index, and an index outside the array throws
 * IndexOutOfRangeException. Listen adapts each slot's parameterless callbacks so the owner
 * receives the slot index.
 */
namespace Survival.Widgets {
  using System;
  using UnityEngine;

  public class UIBonfireProgressContainerDisplay : MonoBehaviour {

    [SerializeField] private UIBonfireProgressSlot[] _slots;
    
    /// <summary>
    /// The same buy cost is written to every slot.
    /// </summary>
    public void SetCostBuyCells(int buyCost) {
      foreach(var d in _slots) {
        d.SetCostBuy(buyCost);
      }
    }

    public void SetCostSpeedUp(int index, int cost) {
      _slots[index].SetCostSpeedup(cost);
    }
    
    public void SetSlot(int index, int condition) {
      _slots[index].SetState(condition);
    }

    public void SetItem(int index, Things.Models.Item item, int count) {
      _slots[index].SetItem(item, count);
    }

    public void ResetItem(int index) {
      _slots[index].ResetItem();
    }

    public void SetTimer(int index, int time) {
      _slots[index].SetTimer(time);
    }

    public void Listen(Action<int> onBuy, Action<int> onTake, Action<int> onSpeedUp) {
      for(int i = 0; i < _slots.Length; i++) {
        // Each lambda captures its own copy j. Capturing the shared loop variable i would make
        // every callback report _slots.Length, for example 3 with three slots.
        var j = i;
        _slots[i].Listen( () => onBuy(j), () => onTake(j), () => onSpeedUp(j));
      }
    }

    public void Unlisten() {
      foreach(var a in _slots) {
        a.Unlisten();
      }
    }

    public void SetBlink(int index, bool cond) {
      _slots[index].SetBlink(cond);
    }
  }
}
