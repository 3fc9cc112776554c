// G1 to G5: splash, main menu, social prompt, achievements and leaderboards, map.
using UnityEngine;
using Example;
using Game;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Checks the menu scenes: splash timing, the main menu panels, data reset, the social sign-in
	/// prompt that differs by platform, achievements and leaderboards, and the story map. Most
	/// tests call Play.Start, which waits on the main menu with fresh saved data. The splash test
	/// and the achievements test call Runner.Start themselves instead, so they can watch the early
	/// seconds or reuse a saved-data file across two launches.
	/// </summary>
	public class MenuTests
	{
		[Fact]
		public void SplashKeepsTheScreenAwakeAndLoadsTheMenuAfterItsMinimumTime()
		{
			// Runner.Start is called without Play.Start's 6-second wait, so the splash scene can
			// still be observed.
			Runner.Start("--prefs", System.IO.Path.GetTempFileName());
			Assert.Equal("Splash", Play.Scene);
			Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
			// The scene is still the splash at 3.9 seconds, and becomes the menu once 2 more
			// seconds have passed.
			Runner.Wait(3.9f);
			Assert.Equal("Splash", Play.Scene);
			Runner.Wait(2);
			Assert.Equal("MainMenu", Play.Scene);
			Assert.Contains("music: MenuMusic", Play.Screen);
		}

		[Fact]
		public void MenuPanelsOpenOneAtATimeAndExitQuits()
		{
			Play.Start();
			Play.Run("press QuickPlay", "wait 1");
			Assert.Contains("panels: QuickPanel", Play.Screen);
			Play.Run("press Versus", "wait 1");
			// The trailing newline requires VersusPanel to be the only open panel, so opening it
			// must have closed QuickPanel.
			Assert.Contains("panels: VersusPanel\n", Play.Screen);
			Play.Run("press Credits", "wait 1", "press Back", "wait 1");
			Assert.Contains("panels: \n", Play.Screen);
			Play.Run("press Exit");
			Assert.True(Application.quitRequested);

			Play.Start();
			// On the main menu, Escape quits just as the Exit button does.
			Play.Run("key Escape");
			Assert.True(Application.quitRequested);
		}

		[Fact]
		public void ResetDataDeletesTheSavedData()
		{
			Play.Start();
			PlayerPrefs.SetInt("Level2", 0);
			Play.Run("press ResetData");
			Assert.False(PlayerPrefs.HasKey("Level2"));
		}

		[Fact]
		public void AndroidAsksForSocialsOnceThenGoesOn()
		{
			Play.Start("--platform", "Android");
			Play.Run("press Story", "wait 1");
			Assert.Contains("SocialAndroidPanel", Play.Screen);
			Play.Run("press SocialsYes", "wait 2");
			Assert.Contains("signed in", Play.output.ToString());
			Assert.Equal("Map", Play.Scene);
			// A second trip, through quick play, reaches the level with no social prompt, so the
			// question is asked only once.
			Play.Run("press Exit", "wait 2", "press QuickPlay", "wait 1", "press Quick2", "wait 2");
			Assert.Equal("Level", Play.Scene);
			Assert.Equal(GameMode.Quick, StateManager.instance.gameMode);
			Assert.Equal(2, StateManager.instance.gameNum);
		}

		[Fact]
		public void IPhoneSignsInAndOtherPlatformsGoStraightOn()
		{
			Play.Start("--platform", "IPhonePlayer");
			Play.Run("press Versus", "wait 1", "press Versus3", "wait 2");
			Assert.Contains("signed in", Play.output.ToString());
			Assert.Equal("Level", Play.Scene);

			Play.Start("--platform", "LinuxPlayer");
			Play.Run("press Story", "wait 2");
			Assert.DoesNotContain("signed in", Play.output.ToString());
			Assert.Equal("Map", Play.Scene);
		}

		[Fact]
		public void AchievementsSignInFirstAndLaterLaunchesSignInByThemselves()
		{
			string prefs = System.IO.Path.GetTempFileName();
			// The same prefs file is passed to both launches, so the sign-in choice made in the
			// first run carries over to the second.
			Runner.Start("--platform", "Android", "--prefs", prefs);
			Play.output = new System.IO.StringWriter();
			System.Console.SetOut(Play.output);
			Runner.Wait(6);
			Assert.DoesNotContain("signed in", Play.output.ToString());
			Play.Run("press Achievements", "press LeaderBoards", "quit");
			Assert.Contains("signed in\nachievements shown\nleaderboards shown", Play.output.ToString().Replace("\r", ""));
			Application.Quit();

			Runner.Start("--platform", "Android", "--prefs", prefs);
			Runner.Frame();
			// Splitting on "signed in" gives one more piece than the number of matches, so 2 means
			// the relaunch signed in on its own within one frame.
			Assert.Equal(2, Play.output.ToString().Split("signed in").Length - 1);
		}

		[Fact]
		public void MapOpensLevelsBySavedProgressAndGoesBack()
		{
			Play.Start();
			// Only the Level3 key is set, so the map should list Level1 and Level3 but not Level2.
			PlayerPrefs.SetInt("Level3", 0);
			Play.Run("press Story", "wait 2");
			Assert.Contains("buttons: Level1, Level3, Exit", Play.Screen);
			Play.Run("key Escape", "wait 2");
			Assert.Equal("MainMenu", Play.Scene);
			Play.Run("press Story", "wait 2", "press Level3", "wait 2");
			Assert.Equal("Level", Play.Scene);
			Assert.Equal(3, StateManager.instance.gameNum);
		}
	}
}
