// Stand-in for UnityEngine.Behaviour (Unity engine): a component that can be enabled or disabled
// (OnEnable/OnDisable follow the flag while its GameObject is active).
namespace UnityEngine
{
	public partial class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value)
					return;
				_enabled = value;
				Engine.Refresh(this);
			}
		}

		public bool isActiveAndEnabled => _enabled && _gameObject != null && _gameObject.activeInHierarchy && _gameObject.IsLive;
	}
}
