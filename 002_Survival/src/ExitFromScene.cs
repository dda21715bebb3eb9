/*
 * Opens the back-to-raft popup when the player enters this object's trigger. It does so only after
 * the tutorial is done and the player is at least 330 units from the world origin. Zenject injects
 * the windows controller and the player, movement and tutorial managers. Start fetches the popup's
 * open signal, and the trigger handler fetches it again if it is still null.
 */
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Installers;
using Survival.Controllers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

public class ExitFromScene : MonoBehaviour
{
    [Inject]
    private WindowsController _windows;
    [Inject]
    private PlayerManager _player;
    [Inject]
    private MovementController _movement;
    [Inject]
    private Quests.TutorialManager _tutorial;
    private OpenSignal<BackToRaftPopupManager> _openSignal;
    private float _startTime;

    private void Start()
    {
        _openSignal = _windows.Window<BackToRaftPopupManager>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            if (!TutorDone()) return;
            Debug.Log("Position="+_movement.GetPosition().magnitude);
            // Distance is the length of the position vector from the world origin. At magnitude
            // 329 no popup opens; at 330 it does.
            if (_movement.GetPosition().magnitude < 330) return;
            _startTime = Time.realtimeSinceStartup;
            // If the trigger fires before Start has run, or the window lookup gave null, the
            // lookup is retried once. If it is still null, no popup opens.
            if (_openSignal == null) Start();
            if (_openSignal == null) return;
            _openSignal.Fire();
        }
    }

    private void Update()
    {
     
    }

    private bool TutorDone()
    {
        // A null player JSON short-circuits to false before the tutorial data is read.
        return _player.GetPlayerJson() != null && _tutorial.GetJson().IsTutorialDone;
    }
}
