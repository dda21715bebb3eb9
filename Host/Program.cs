using System;
using System.IO;
using Servers;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	/// <summary>
	/// Plays Unity's part: fills the scene table, loads "Game", runs the player loop for the frames asked
	/// (the first argument, 600 by default) and quits the way Unity does.
	/// </summary>
	public static class Program
	{
		public static int Main(string[] args)
		{
			var frames = args.Length > 0 ? int.Parse(args[0]) : 600;
			Engine.AssetsFolder = Path.Combine(AppContext.BaseDirectory, "002_Survival", "Assets");
			// The outside servers the game calls (purchase check, cross-promo), as stand-ins at the addresses its settings name.
			var purchaseCheck = new PurchaseCheckServer(8790);
			var crossPromo = new CrossPromoServer(Path.Combine(Engine.AssetsFolder, "CrossPromo"), 8791);
			Scenes.Fill();
			SceneManager.LoadScene("Game");
			var frame = 0;
			while (frame < frames && !Engine.QuitRequested)
			{
				Engine.Frame();
				frame++;
			}

			Console.WriteLine("Ran {0} frames ({1:0.0} s of game time) in scene \"{2}\", {3} objects alive.",
				frame, Time.time, SceneManager.GetActiveScene().name, UnityEngine.Object.FindObjectsOfType<GameObject>().Length);
			if (!Engine.QuitRequested)
				Application.Quit();
			Engine.Reset();
			purchaseCheck.Dispose();
			crossPromo.Dispose();
			return 0;
		}
	}
}
