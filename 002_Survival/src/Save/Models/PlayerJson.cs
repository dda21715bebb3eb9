/*
 * Serializable save model for one player, which PlayerManager writes under "Player.Data". It holds
 * position, progression, survival stats with their timers and step counters, container contents,
 * started entries, saved items, play time and known recipes.
 */
using System;
using System.Collections.Generic;
using Containers.Models;
using Newtonsoft.Json;
using Survival.Controllers;
using Survival.Models;
using Things.Models;
using UnityEngine;

namespace Save.Models
{
    [Serializable]
    public class PlayerJson
    {
        public Vector3 Position;
        public int Points = 0;
        public int Level = 0;
        public float CurrentExpirience = 0.0f;
        public int Dublon;
        public bool IsDoneTutorial = false;
        public bool IsDie = false;
        /// <summary>
        /// When IsDie is also set, a RespawnType of NewGame makes PlayerManager treat the save as a
        /// new player.
        /// </summary>
        public RespawnType RespawnType;
        public string Death;

        public int Hunger;
        public int Health;
        public int Thirst;

        public float HungerTimer = 0f;
        public float ThirstTimer = 0f;

        public int HungerStep;
        public int HealthStep;
        public int ThirstStep;

        /// <summary>
        /// Cleared together with Entries by PlayerManager.RemoveAllContainers.
        /// </summary>
        public List<StorageJson> Containers;
        public string[] UidEntries;
        public LongEntry[] Entries;
        public List<Ingredient> SavedItems;

        public float TotalPlayerTime;
        public float CurrentWorldTime;
		
		public string Name = "Player";

        public List<string> Recipes = new List<string>();
    }
}
