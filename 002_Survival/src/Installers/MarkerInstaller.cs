/*
 * Creates map markers for drop containers and keeps them in step with each container's lifetime.
 * CreateMarkers fires a listen signal per container and records the marker. When a container is
 * destroyed, its OnDestroy handler fires the unlisten signal and drops the marker from the list,
 * and Dispose unlistens whatever remains. Each marker's callback opens its container through the
 * drop container manager and then fires the pickup signal.
 */
using System;
using System.Collections.Generic;
using Markers.Models;
using Markers.Signals;
using Object = UnityEngine.Object;
using Quests.Signals;
using Survival.Components;
using Survival.Controllers;
using UnityEngine;
using Zenject;

namespace Installers
{
    public class MarkerInstaller : IInitializable, IDisposable
    {
        private readonly ListenMarker _listenMarker;
        private readonly UnlistenMarker _unlistenMarker;
        private readonly OnPickupDropContainer _onPickupDropContainer;
        private readonly DropContainerManager _dropContainerManager;
        /// <summary>
        /// Registered markers in creation order. GetMarkerIndex reports positions in this list, so
        /// a removal shifts later indices down by one.
        /// </summary>
        private readonly List<Marker> _markers = new List<Marker>();
        private List<Marker> _addMarkers = new List<Marker>();

        public MarkerInstaller(
            ListenMarker listenMarker, DropContainerManager dropContainerManager,
            UnlistenMarker unlistenMarker, OnPickupDropContainer onPickupDropContainer)
        {
            _listenMarker = listenMarker;
            _unlistenMarker = unlistenMarker;
            _onPickupDropContainer = onPickupDropContainer;
            _dropContainerManager = dropContainerManager;
        }

        public void Initialize()
        {
        }

        public void CreateMarkers(List<DropContainerComponent> pickables, bool tutorial = false)
        {
            // Tutorial markers use radius 7 and ordinary ones use 5.
            var radius = tutorial ? 7 : 5;
            for (var index = 0; index < pickables.Count; index++)
            {
                var go = pickables[index].gameObject;
                // A per-iteration copy of the loop index, so each callback captures its own
                // container rather than the shared loop variable's final value.
                var i = index;
                // The uid is the GameObject's instance ID as text, which is what GetMarkerIndex
                // matches on. The marker sits half a unit above the object and uses the same green
                // for both colours.
                var marker = new Marker(go.GetInstanceID().ToString(), "icon_loot_01", go.transform.position + Vector3.up * .5f,
                    radius, new Color(.15294118f, .654902f, .019607844f),
                    new Color(.15294118f, .654902f, .019607844f), false, true, false,
                    () => PickUp(pickables[i]));
                if (tutorial)
                {
                    marker.WithArrow = true;
                    // Tutorial uids are 1-based, so the first container gets "TutorialDrop1" and
                    // the third gets "TutorialDrop3".
                    marker.SupportUid = "TutorialDrop" + (index + 1);
                }

                _listenMarker.Fire(marker);
                _markers.Add(marker);
                
                // Removal is tied to the container's own destruction, so a destroyed container's
                // marker is unlistened and leaves the list.
                pickables[index].OnDestroy += () =>
                {
                    _unlistenMarker.Fire(marker);
                    _markers.Remove(marker);
                };
            }
        }

        private void PickUp(DropContainerComponent pickable)
        {
            _dropContainerManager.OpenContainer(pickable.gameObject);
            _onPickupDropContainer.Fire(pickable);
        }

        public int GetMarkerIndex(DropContainerComponent drop)
        {
            if (_markers == null)
                return -1;
            // Returns -1 when no marker carries this container's instance-ID uid, for example
            // after its container was destroyed.
            var marker = _markers.Find(x => x.Uid == drop.gameObject.GetInstanceID().ToString());
            if (marker == null)
                return -1;
            return _markers.IndexOf(marker);
        }

        public void Dispose()
        {
            // Markers of containers still alive at disposal are unlistened here. The list itself
            // is left unchanged.
            for (int i = 0; i < _markers.Count; i++)
            {
                _unlistenMarker.Fire(_markers[i]);
            }
        }
    }
}
