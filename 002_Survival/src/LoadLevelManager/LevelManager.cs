using LoadLevelManager.Signals;
using UnityEngine.SceneManagement;

namespace LoadLevelManager
{
	/// <summary>
	/// Changes the scene: UnloadLevel is fired first, while the old scene still runs.
	/// </summary>
	public class LevelManager
	{
		private readonly UnloadLevel _unloadLevel;

		public LevelManager(UnloadLevel unloadLevel)
		{
			_unloadLevel = unloadLevel;
		}

		public void LoadScene(string name)
		{
			_unloadLevel.Fire();
			SceneManager.LoadScene(name);
		}
	}
}
