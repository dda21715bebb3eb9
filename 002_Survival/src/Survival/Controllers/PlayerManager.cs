/*
 * Owns the saved PlayerJson, loading it from "Player.Data" on construction and handing it to
 * ContainersFactory. Save copies container state back into the model before writing it. With no
 * saved data the model stays null until Create is called, and IsNewPlayer reports true.
 */
using System.Collections.Generic;
using Acme.Cloud.DataService.Interfaces;
using Containers.Controllers;
using Containers.Models;
using Save.Models;
using UnityEngine;

namespace Survival.Controllers
{
    public class PlayerManager
    {
        private readonly IDataService _dataService;
        private readonly ContainersFactory _container;

        private PlayerJson _player;

        private string _isGameUpdate = null;

        public string IsGameUpdate { get => _isGameUpdate; set => _isGameUpdate = value; }

        /// <summary>
        /// Also true for a dead player whose respawn choice is a new game.
        /// </summary>
        public bool IsNewPlayer => _player == null || (_player.IsDie && _player.RespawnType == RespawnType.NewGame);

        public PlayerManager(IDataService dataService, ContainersFactory container)
        {
            _dataService = dataService;
            _container = container;
            Initialize();
        }

        private void Initialize()
        {
            _player = _dataService.GetObject<PlayerJson>("Player.Data");
            if (_player != null)
                _container.Load(_player);
        }

        public void Save()
        {
            // Containers write into the model first so the stored object includes them. SaveData
            // alone skips this step.
            _container.Save(_player);
            SaveData();
        }

        public void SaveData()
        {
            _dataService.SetObject("Player.Data", _player);
        }

        public void RemoveAllContainers()
        {
            _player.Containers = new List<StorageJson>();
            _player.Entries = null;
            _container.RemoveAllContainers();
        }

        public PlayerJson GetPlayerJson()
        {
            return _player;
        }

        public PlayerJson Create()
        {
            // Replaces the model in memory only. Nothing is written until Save or SaveData is
            // called.
            _player = new PlayerJson();
            return _player;
        }
    }
}
