/*
 * Opens an enemy's loot container when the player looks at it. IsActual casts for a
 * DropContainerComponent, the component EnemyFabric attaches to each enemy, and refuses while the
 * Tutorial36_IslandZombie tutorial is current. Act has DropContainerManager open the container and
 * fires OnPickupDropContainer with the component.
 */
using System;
using Installers;
using Quests;
using Survival.Components;
using Survival.Controllers;
using Survival.Helpers;
using Survival.Signals;
using Survival.Windows;
using UnityEngine;

namespace Survival.Activities
{
    public class PickupContainer : IActivity
    {
        [Serializable]
        public class Settings
        {
            public LayerMask RayCastLayer;
            public float Distance = 2f;
        }
        
        private DropContainerComponent _current;

        private readonly Settings _settings;
        private readonly Caster _caster;
        private readonly OpenDropContainer _open;
        private readonly OnPickupDropContainer _onPickupDropContainer;
        private readonly TutorialManager _tutorialManager;

        private readonly DropContainerManager _dropContainer;

        private bool _isCheck;
        
        public PickupContainer(Settings settings, Caster caster, DropContainerManager dropContainer, OpenDropContainer open, OnPickupDropContainer onPickupDropContainer, TutorialManager tutorialManager)
        {
            _settings = settings;
            _caster = caster;
            _open = open;
            _onPickupDropContainer = onPickupDropContainer;
            _tutorialManager = tutorialManager;
            _dropContainer = dropContainer;
        }
        
        public string Icon => "function_icon_06";
        public int Priority => 598;
        
        public bool IsActual(ScreenState state)
        {
            if (state != ScreenState.Default)
                return false;

            // Uses Cast here, not the sphere cast that Pickup uses.
            _current = _caster.Cast<DropContainerComponent>(_settings.Distance, _settings.RayCastLayer);
            
            // While that tutorial is the current one, a container that was found is ignored and
            // the activity stays inactive.
            _isCheck = _current != null && _tutorialManager.CurrentTutorialName() != "Tutorial36_IslandZombie";
            
            return _isCheck;
        }
        
        public void Act()
        {
            // The container's GameObject is the enemy itself, so this instance id is the key
            // EnemyFabric registered the enemy under.
            Debug.Log($"pickup drop container of enemy with InstanceID ---{_current.gameObject.GetInstanceID()}---");
            
            // The container is opened through the manager using the same GameObject that
            // EnemyFabric passed to CreateContainer.
            _dropContainer.OpenContainer(_current.gameObject);
            _onPickupDropContainer.Fire(_current);
        }

        public bool Check()
        {
            return _isCheck;
        }
    }
}
