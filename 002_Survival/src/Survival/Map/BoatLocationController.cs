/*
 * Map location for the player's boat. Its Uid "BoatIsland" matches the id under which its view is
 * injected. Attach, Detach, Listen, Unlisten, SetState and GetPosition all forward to that view.
 * Pressing the location's button loads the "Game" scene through the level manager.
 */
using System;
using Acme.Gui.Controllers;
using Acme.Gui.Interfaces;
using Acme.Gui.Signals;
using Dublons.Signals;
using LoadLevelManager;
using Survival.Controllers;
using Survival.Map;
using Survival.Windows.Panels;
using Things;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zenject;
using Object = System.Object;


namespace Survival.Map
{
    public class BoatLocationController : ILocation, IPanel
    {
        
        private readonly LocationView _view;
        private readonly LevelManager _levelManager;

        /// <summary>
        /// The view is resolved by the id "BoatIsland", the same string returned by Uid.
        /// </summary>
        public BoatLocationController([Inject(Id = "BoatIsland")] LocationView view, LevelManager levelManager)
        {
            _view = view;
            _levelManager = levelManager;
        }
     
        public String Uid => "BoatIsland";
        public void Attach(Transform parent)
        {
            _view.Attach(parent);
        }

        public void Detach()
        {
            _view.Detach();
        }

        public void Listen()
        {
             // The view's button is routed to OnButton.
             _view.Listen(OnButton);
            
        }

        public void Unlisten()
        {
           _view.Unlisten();
        }

        public Vector3 GetPosition()
        {
            return _view.GetPosition();
        }
        

        public void SetState(bool state)
        {
            _view.SetState(state);
        }



        /// <summary>
        /// The player's boat: back to the game.
        /// </summary>
        public void OnButton()
        {
            _levelManager.LoadScene("Game");
        }
        
        
    }
}
