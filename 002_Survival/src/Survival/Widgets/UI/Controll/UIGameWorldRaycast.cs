/*
 * Turns a tap on the game view into a world action. A click whose press and release positions
 * differ by less than 15 pixels counts as a tap. A ray from the main camera then tests stations,
 * enemies and items in that order, and the first matching hit wins. A station is opened through a
 * signal. An enemy or a pickable item makes the player turn toward it, and a coroutine presses the
 * action button after the turn when the belt could select a weapon or hook. The belt and control
 * panels are looked up in Start, so taps are handled only after Start has run.
 */
namespace Survival.Widgets.UI.Controll {
  using Ai.Enemy;
  using Components;
  using Controllers;
  using Things.Enums;
  using Signals;
  using UnityEngine;
  using UnityEngine.EventSystems;
  using Views.Panels;
  using Views.UIView;
  using Zenject;
  using System.Collections;
  using Survival.Drawers;

  public class UIGameWorldRaycast : MonoBehaviour, IPointerClickHandler {
    [Inject] private OpenStation _openStation;
    [Inject] private PlayerLookAt _lookAt;
    [Inject] private FloatingItemsManager.Settings _settings;
    [Inject] private HookDrawer _hook;

    private Camera _cam;
    private int _layerMaskStation;
    private int _layerMaskItem;
    private int _layerMaskEnemy;
    private RaycastHit _hit;

    private UIHudBeltPanel _belt;
    private UIHudControlsPanel _controls;
    
    private const float QUICK_TURN_TIME = 0.1f;
    private const float COMMON_TURN_TIME = 0.8f;

    private void Awake() {
      _cam = Camera.main;
      _layerMaskStation = LayerMask.GetMask(new string[]{ "Station" });
      _layerMaskItem = LayerMask.GetMask(new string[]{"Item"});
      _layerMaskEnemy = LayerMask.GetMask(new string[]{"Enemy"});
    }

    private void Start() {
      _belt = FindObjectOfType<UIHudBeltPanel>();
      _controls = FindObjectOfType<UIHudControlsPanel>();
    }

    public void OnPointerClick(PointerEventData eventData) {
      // Comparing squared lengths avoids a square root. A drift of (9, 12) gives 81 + 144 = 225,
      // which is not below 225, so it counts as a drag and nothing happens.
      if((eventData.pressPosition - eventData.position).sqrMagnitude < 15 * 15) {
        var ray = _cam.ScreenPointToRay(eventData.position);
        
        // Stations and enemies are searched only within 3 units of the camera, items within 18.
        // Each raycast overwrites the shared _hit.
        if(Physics.Raycast(ray, out _hit, 3, _layerMaskStation)) {
          var station = _hit.transform.GetComponent<UIStationComponent>();
          if(station) {
            _openStation.Fire(station);
            return;
          }
        }

        if(Physics.Raycast(ray, out _hit, 3, _layerMaskEnemy)) {
          var enemy = _hit.transform.GetComponent<BaseDamageableView>();
          
          if(enemy) {
            HitEnemy(enemy);
            return;
          }
        }
        
        if(Physics.Raycast(ray, out _hit, 18, _layerMaskItem)) {
          var pickable = _hit.transform.GetComponent<PickableComponent>();
          
          if(pickable) {            
            HookPickable(pickable);
            return;
          }
        }
      }
    }

    public void HitEnemy(BaseDamageableView enemy) {
      var pos = enemy.BaseTransform.position;
      // If a weapon cell could be pressed, the player turns quickly and then attacks through
      // DoAction. Otherwise the player only turns to face the enemy.
      if(_belt.PressCellButton(ThingClass.Weapon)) {
        StartCoroutine(DoAction(pos, QUICK_TURN_TIME));
      } else {
        _lookAt.Fire(pos, QUICK_TURN_TIME);
      }
    }

    public void HookPickable(PickableComponent item) {
      var pos = item.transform.position;
      // Items whose Uid is "TutorialBox" or "TutorialThatch" are aimed at exactly. For any other
      // item the hook drop speed is set and the aim point is shifted against _settings.Speed
      // scaled by 1.6.
      if(item.Uid.Equals("TutorialBox") || item && item.Uid == "TutorialThatch") {} else {
        _hook.DropSpeed = 1.7f;
        pos -= _settings.Speed * 1.6f;
      }

      // "MetalHook" is tried only when pressing "Hook" fails. If neither succeeds, the player does
      // not turn at all.
      if(_belt.PressCellButton("Hook") || _belt.PressCellButton("MetalHook")) {
        StartCoroutine(DoAction(pos, COMMON_TURN_TIME));
      }
    }

    /// <summary>
    /// The turn takes pauseTime, and the action is pressed a further 0.1 s later. A hook throw
    /// waits 0.8 + 0.1 = 0.9 s, and a weapon hit waits 0.1 + 0.1 = 0.2 s.
    /// </summary>
    private IEnumerator DoAction(Vector3 position, float pauseTime) {
      _lookAt.Fire(position, pauseTime);
      yield return new WaitForSeconds(pauseTime + QUICK_TURN_TIME);
      _controls.PressActionButton();
    }
  }
}
