/*
 * Decides whether an island may be opened. CheckForBoat requires a built boat. CheckConditions
 * compares the island's requirement list against built constructions and stacked items. When
 * either check fails, it opens its own window through the windows controller and returns false, so
 * callers only need the bool. Requirements are looked up in IslandRequired by the island's index.
 * DataForRequirementWindow bundles the requirement set with the island for the requirement window.
 */
using Acme.Gui.Controllers;
using Construct.Model;
using DefaultNamespace.Survival.Islands.View.Windows.Managers;
using UnityEngine;

namespace DefaultNamespace.Survival.Islands
{
    public class IslandCheckConditions
    {
        private readonly Builder _builder;
        private readonly WindowsController _windows;
        private IslandRequired _required;
        private readonly IslandPrefabs _islandPrefabs;

        private Acme.Gui.Signals.OpenSignal<NoBoatWindowManager, string> _noBoatWindow;
        private Acme.Gui.Signals.OpenSignal<RequestManager, DataForRequirementWindow> _conditionsWindow;

        private readonly Containers.Controllers.StackContainer _container;

        public IslandCheckConditions(Builder builder, WindowsController windows, IslandPrefabs islandPrefabs, IslandRequired required,Containers.Controllers.StackContainer container)
        {
            _builder = builder;
            _windows = windows;
            _islandPrefabs = islandPrefabs;
            _required = required;
            _container = container;
        }

        /// <summary>
        /// Returns true only when every requirement is met and stops at the first unmet one.
        /// Example: with A×3 as a construction and B×5 as a stack item, but only 4 of B stored, the
        /// check fails on B and opens the requirement window.
        /// </summary>
        public bool CheckConditions(IslandModel model)
        {
            Debug.Log("Проверяю условия острова " + model.Index.GetUid());
            var required = _required.GetRequirements(model.Index);
            // A missing requirement set is accepted only for archipelago 0; for any other
            // archipelago it throws.
            if (required == null)
            {
                if (model.Index.Arcipelago == 0)
                    return true;

                throw new System.NullReferenceException("Can't find island requirements.");
            }

            bool isCanOpen = true;

            foreach (var requirement in required.Items)
            {
                // Construction requirements ask the builder whether Count of that Uid are built;
                // all other requirements compare the container's stacked amount of the Uid.
                if (requirement.Constructions)
                {
                    if (!_builder.IsBuild(requirement.Uid, requirement.Count))
                    {
                        isCanOpen = false;
                        break;
                    }
                }
                else if (_container.Count(requirement.Uid) < requirement.Count)
                {
                    isCanOpen = false;
                    break;
                }
            }

            // The window receives the whole requirement set, not only the item that failed.
            if (!isCanOpen)
            {
                _conditionsWindow = _windows.Window<RequestManager, DataForRequirementWindow>();
                _conditionsWindow.Fire(new DataForRequirementWindow(required, model));
            }

            return isCanOpen;
        }

        public bool CheckForBoat(string islandName)
        {
            // Looks up the built item by the literal uid "Boat"; on failure the island name is
            // sent to the no-boat window.
            if (!_builder.IsItemAlreadyBuilded("Boat"))
            {
                _noBoatWindow = _windows.Window<NoBoatWindowManager, string>();
                _noBoatWindow.Fire(islandName);
                return false;
            }

            return true;
        }

		/// <summary>
		/// Payload carried by the requirement window's open signal.
		/// </summary>
		public class DataForRequirementWindow
		{
			public IslandRequiredModel Requirements;
			public IslandModel Model;

			public DataForRequirementWindow( IslandRequiredModel requirements, IslandModel model)
			{
				Requirements = requirements;
				Model = model;
			}
		}
	}
}
