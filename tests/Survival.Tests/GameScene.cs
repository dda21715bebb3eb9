using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;
using Xunit;
using Zenject;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Survival.Tests
{
	/// <summary>
	/// Starts the Game scene as the host does: a fresh engine with its saves in a folder of the test's
	/// own, the scene table holding the game's SceneContext, "Game" loaded and started (two frames).
	/// Container is that scene's container. A second GameScene on the same folder is a restart.
	/// </summary>
	public sealed class GameScene : IDisposable
	{
		public GameScene(string saveFolder = null)
		{
			SaveFolder = saveFolder ?? Path.Combine(Path.GetTempPath(), "survival-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(SaveFolder);
			Engine.Reset();
			Application.persistentDataPath = SaveFolder;
			Engine.AssetsFolder = Path.Combine(AppContext.BaseDirectory, "002_Survival", "Assets");
			Host.Scenes.Fill();
			SceneManager.LoadScene("Game");
			Frames(2);
		}

		public string SaveFolder { get; private set; }

		public DiContainer Container
		{
			get { return Object.FindObjectOfType<SceneContext>().Container; }
		}

		public void Frames(int count)
		{
			for (var i = 0; i < count; i++)
				Engine.Frame();
		}

		/// <summary>
		/// Taps the button the view holds as the child of that name.
		/// </summary>
		public static void Tap(Component view, string button)
		{
			view.transform.Find(button).GetComponent<Button>().onClick.Invoke();
		}

		public void Dispose()
		{
			Engine.Reset();
		}
	}
}
