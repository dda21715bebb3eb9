/*
 * Keeps a registry that maps scene GameObjects to runtime containers, and sends each opened
 * container to the right window. CreateContainer looks up the model by the component's Uid, rolls
 * the loot once and stores a Container keyed by the object. OpenContainer later makes that entry
 * Current, switches the screen state to Backpack and opens the window for its kind. While
 * attached, the panels read Current; they call Break to turn a closed storage into an open one and
 * call Destroy once it is looted. A level unload empties the registry.
 */
using Containers.Models;
using LoadLevelManager.Signals;
using System;
using System.Collections.Generic;
using System.Linq;
using Acme.Gui.Controllers;
using Acme.Gui.Signals;
using Survival.Components;
using Survival.Models;
using Survival.Signals;
using Survival.Windows;
using Things.Models;
using UnityEngine;
using Zenject;

namespace Survival.Controllers
{
    public class DropContainerManager
    {
        /// <summary>
        /// Window openers resolved once from the windows controller. The backpack opener takes a
        /// string, and the values fired below match the Uid of the two panel classes.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<BackpackManager, string> Backpack;
            public readonly OpenSignal<DublonChestOpenManager> DublonChest;

            public Transitions(WindowsController windows)
            {
                Backpack = windows.Window<BackpackManager, string>();
                DublonChest = windows.Window<DublonChestOpenManager>();
            }
        }

        /// <summary>
        /// Runtime state of one placed container: the loot to hand out, the ingredients the closed
        /// panel checks against the inventory, and whether the reward video has already been
        /// applied.
        /// </summary>
        public class Container
        {
            public enum ContainerType
            {
                Enemy,
                StorageOpen,
                StorageClose,
                Dublon
            }

            public Containers.Models.Storage ItemsToDrop;
            public Containers.Models.Storage ItemsToBreak;
            public string Uid;
            public string Icon;
            public string Name;
            public ContainerType Type;
            public bool IsDoubled;
            
            private readonly Items _items;

            /// <summary>
            /// itemsToDrop arrives already rolled, so the contents stay fixed for this container's
            /// life. IsDoubled starts false, so a non-Enemy container is first offered the video
            /// button.
            /// </summary>
            public Container(List<ItemEntry> itemsToDrop, 
                    List<DropContainerModel.ContainerClosed.Ingredient> itemsToBreak, Items items,
                    string uid, string icon, string name, ContainerType type)
            {
                _items = items;
                Icon = icon;
                Uid = uid;
                Name = name;
                ItemsToDrop = SetStorage(itemsToDrop);
                ItemsToBreak = SetStorage(itemsToBreak);
                Type = type;
                IsDoubled = false;
            }

            /// <summary>
            /// Builds a storage with exactly one cell per entry; cell i holds the item found by
            /// entry i's Uid, with its count. An empty list gives a zero-size storage.
            /// </summary>
            private Containers.Models.Storage SetStorage(List<ItemEntry> items)
            {
                var settings = new Containers.Models.Storage.Settings {Size = items.Count};
                var storage = new Containers.Models.Storage(settings);
                for (var i = 0; i < items.Count; i++)
                {
                    storage.Cells[i].Put(_items.Get(items[i].Uid), items[i].Count);
                }

                return storage;

            }
            
            /// <summary>
            /// Same layout for the break ingredients, except the item is found by the ingredient's
            /// Name.
            /// </summary>
            private Containers.Models.Storage SetStorage(List<DropContainerModel.ContainerClosed.Ingredient> items)
            {
                var settings = new Containers.Models.Storage.Settings {Size = items.Count};
                var storage = new Containers.Models.Storage(settings);
                for (var i = 0; i < items.Count; i++)
                {
                    storage.Cells[i].Put(_items.Get(items[i].Name), items[i].Count);
                }

                return storage;
            }
        }
        
        private readonly Transitions _transitions;
        private readonly ScreenStateChange _stateChange;
        private readonly DropContainers _dropContainers;
        private readonly Items _items;
        private readonly UnloadLevel _unloadLevel;


        private Container _current;
        /// <summary>
        /// Keyed by the scene object, so each GameObject holds at most one registration. Destroy
        /// searches this map by value.
        /// </summary>
        private Dictionary<GameObject, Container> _containers = new Dictionary<GameObject, Container>();

        public DropContainerManager(Transitions transitions, Items items, DropContainers dropContainers, 
            UnloadLevel unloadLevel, ScreenStateChange stateChange)
        {
            _transitions = transitions;
            _stateChange = stateChange;
            _items = items;
            _dropContainers = dropContainers;
            _unloadLevel = unloadLevel;
            _unloadLevel.Listen(OnUnloadLevel);
        }

        public Container Current => _current;

        /// <summary>
        /// Objects never registered through CreateContainer are ignored, and Current stays
        /// unchanged.
        /// </summary>
        public void OpenContainer(GameObject go)
        {
            if (!_containers.TryGetValue(go, out var container)) return;

            _current = container;
            _stateChange.Fire(ScreenState.Backpack);

            // Enemy drops and open storages share the "DropContainer" panel. A closed storage
            // shows its ingredients in "DropContainerClosed", and Dublon chests use their own
            // window.
            switch (_current.Type)
            {
                case Container.ContainerType.Enemy:
                case Container.ContainerType.StorageOpen:
                    _transitions.Backpack.Fire("DropContainer");
                    break;
                case Container.ContainerType.StorageClose:
                    _transitions.Backpack.Fire("DropContainerClosed");
                    break;
                case Container.ContainerType.Dublon:
                    _transitions.DublonChest.Fire();
                    break;
            }
        }

        /// <summary>
        /// Unity's overloaded null check also treats already-destroyed objects as null. This path
        /// unregisters and destroys the whole object whatever its tag; Object.Destroy takes effect
        /// at the end of the frame.
        /// </summary>
        public void FullDestroy(DropContainerComponent dcc)
        {
            if (dcc == null || dcc.gameObject == null) return;
            _containers.Remove(dcc.gameObject);
            UnityEngine.Object.Destroy(dcc.gameObject);
        }

        /// <summary>
        /// Used by the open panel once its loot is taken.
        /// </summary>
        public void Destroy(Container container)
        {
            // Linear reverse lookup by reference. With no match, FirstOrDefault yields a default
            // pair whose Key is null, which the next line turns into a no-op.
            var go = _containers.FirstOrDefault(kvp => kvp.Value == container).Key;
            if (go == null) return;
            _containers.Remove(go);
            // Removing only the marker component leaves a looted storage in the scene, and its
            // OnDisable still raises the component's event. Objects tagged Enemy are destroyed
            // outright.
            UnityEngine.Object.Destroy(go.GetComponent<DropContainerComponent>());
            if (go.CompareTag("Enemy")) UnityEngine.Object.Destroy(go);
        }

        public void DestroyCurrent()
        {
            Destroy(_current);
        }
        
        /// <summary>
        /// Switching the kind to StorageOpen is all that breaking does here. The closed panel's
        /// follow-up, or any later OpenContainer, then routes the container to the "DropContainer"
        /// panel, which shows ItemsToDrop.
        /// </summary>
        public void Break(Container container)
        {
            container.Type = Container.ContainerType.StorageOpen;
        }

        /// <summary>
        /// Entry point by GameObject. If the object has no DropContainerComponent, it logs an error
        /// and skips registration.
        /// </summary>
        public void CreateContainer(GameObject go)
        {
            var comp = go.GetComponent<DropContainerComponent>();
            if (comp == null)
            {
                Debug.LogError("Нет компонента на объекте!");
                return;
            }
            
            CreateContainer(comp);
        }
        
        public void CreateContainer(DropContainerComponent component)
        {
            // An unknown Uid falls back to the first model; see DropContainers.Get.
            var model = _dropContainers.Get(component.Uid);
            
            // GetEntries rolls random loot here, at registration, not when the container is
            // opened.
            var opened = model.OpenedContainer.GetEntries();
            var closed = model.ClosedContainer.Items;
            var container = new Container(opened, closed, _items, component.Uid, model.OpenedContainer.Icon, model.Name, component.Type);
            // Dictionary.Add throws ArgumentException if this GameObject is already registered.
            _containers.Add(component.gameObject, container);
        }

        /// <summary>
        /// Keys are scene objects, so every registration is dropped on unload, and the handler
        /// unsubscribes itself.
        /// </summary>
        private void OnUnloadLevel()
        {
            _containers.Clear();
            _unloadLevel.Unlisten(OnUnloadLevel);
        }
    }
}
