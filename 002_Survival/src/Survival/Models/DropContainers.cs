/*
 * ScriptableObject asset holding the list of drop-container models, looked up by Uid.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Serialization;

namespace Survival.Models
{
    [CreateAssetMenu(menuName = "Survival/DropContainers", fileName = "DropContainers")]
    public class DropContainers : DownloadableScriptableObject
    {
        [SerializeField] [FormerlySerializedAs("_containers")] private List<DropContainerModel> _containers;
        private List<DropContainerModel> _containersAvailable;

        /// <summary>
        /// SingleOrDefault throws if two models share the Uid. No match returns the first model,
        /// and an empty list throws on the index.
        /// </summary>
        public DropContainerModel Get(string uid)
        {
            var container = _containers.SingleOrDefault(x => x.Uid == uid);
            return container == null ? _containers[0] : container;
        }

        public override void Clear()
        { 
            _containers.Clear();
        }
    }
}
