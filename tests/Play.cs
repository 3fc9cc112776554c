// Drives the game as the example does: the example's scene builders, its commands and its screen.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Example;
using Game;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Play
	{
		public static StringWriter output;

		/// <summary>Starts the game with fresh saved data, and waits for the main menu.</summary>
		public static void Start(params string[] args)
		{
			output = new StringWriter();
			Console.SetOut(output);
			string prefs = Path.Combine(Path.GetTempPath(), "test-" + Guid.NewGuid() + ".prefs");
			Runner.Start(args.Concat(new[] { "--prefs", prefs, "--seed", "1" }).ToArray());
			Runner.Wait(6);
			Assert.Equal("MainMenu", Scene);
		}

		public static void Run(params string[] commands)
		{
			foreach (string c in commands) Runner.Command(c);
		}

		public static string Scene => SceneManager.GetActiveScene().name;
		public static string Screen => Runner.Screen();

		/// <summary>Loads a level of that mode and number, as the menu or the map do, and starts playing it.</summary>
		public static LevelLogic Level(GameMode mode, int num, params string[] args)
		{
			Start(args);
			StateManager.instance.gameMode = mode;
			StateManager.instance.gameNum = num;
			StateManager.instance.LoadScene("Level", true, true, null, 0.5f, 0.5f, false);
			Runner.Wait(2);
			Run("press Play");
			Assert.False(StateManager.instance.paused);
			return LevelLogic.instance;
		}
	}
}
