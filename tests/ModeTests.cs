// G11 to G16: story, quick play, versus, pause and its buttons, music, ads.
using System.Linq;
using UnityEngine;
using Example;
using Game;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Checks the game modes end to end: story progress and panels, quick play timing and best
	/// score, versus training, pause, music rotation and ads. The tests pass "--editor" where they
	/// use the Alpha keys to end a level or knock down towers. They pass "--platform" where
	/// sign-in, reporting or ads depend on it, and they read the console output that Play captures
	/// for those reports.
	/// </summary>
	public class ModeTests
	{
		[Fact]
		public void StoryLevelShowsItsStoryAndTutorialThenAWinUnlocksTheNextLevel()
		{
			Play.Start("--editor");
			Play.Run("press Story", "wait 2", "press Level1", "wait 2");
			Assert.Contains("panels: Story1, Tutorial1", Play.Screen);
			LevelLogic level = LevelLogic.instance;
			// Story 1 should hold 12 units for castle two that do not move.
			Assert.Equal(12, level.targets.OfType<Unit>().Count(u => u.castle == level.player2Castle && !u.moves));
			Play.Run("press Play", "wait 16");
			Assert.False(level.tutorialPanel1.activeSelf);
			Play.Run("key Alpha2", "wait 1");
			Assert.True(level.victoryLevelPanel.activeSelf);
			// Winning stores 1 under Level1 and creates the Level2 key, which is what makes the
			// map offer the next level.
			Assert.Equal(1, PlayerPrefs.GetInt("Level1"));
			Assert.True(PlayerPrefs.HasKey("Level2"));
			Play.Run("press Next", "wait 3");
			Assert.Equal(2, StateManager.instance.gameNum);
			Assert.Contains("panels: Story2, Tutorial2", Play.Screen);
		}

		[Fact]
		public void TheLastStoryLevelEndsWithTheCampaignVictoryAndDefeatShowsItsPanel()
		{
			// Story 5 is the last level, so a win leads to the campaign ending and not to the next
			// level.
			LevelLogic level = Play.Level(GameMode.Story, 5, "--editor");
			Play.Run("key Alpha2", "wait 1");
			Assert.Contains("LastStory", Play.Screen);
			Play.Run("press Continue", "wait 1");
			Assert.Contains("panels: VictoryCampaignPanel", Play.Screen);
			Assert.Equal("WinCampaignSong", level.GetComponent<AudioSource>().clip.name);
			Play.Run("press Exit", "wait 3");
			Assert.Equal("MainMenu", Play.Scene);

			level = Play.Level(GameMode.Story, 2, "--editor");
			Play.Run("key Alpha1", "wait 1");
			Assert.True(level.defeatPanel.activeSelf);
			Assert.Equal("LostSong", level.GetComponent<AudioSource>().clip.name);
			Play.Run("press Exit", "wait 3");
			Assert.Equal("Map", Play.Scene);
		}

		[Fact]
		public void QuickPlayWinShowsTheTimeKeepsTheBestAndReports()
		{
			Play.Start("--editor", "--platform", "Android");
			Play.Run("press QuickPlay", "wait 1", "press Quick1", "wait 1", "press SocialsYes", "wait 2");
			Assert.Contains("panels: InstructionsPanel", Play.Screen);
			Play.Run("press Play", "wait 10", "key Alpha2", "wait 1");
			Assert.True(LevelLogic.instance.victoryQuickPanel.activeSelf);
			// The 10 seconds of play are shown as minutes and seconds.
			Assert.Equal("TIME 00:10", LevelLogic.instance.currentScoreText.text);
			Assert.Equal("BEST 00:10", LevelLogic.instance.bestScoreText.text);
			Assert.Contains("achievement ACHIEVEMENT_QUICKPLAY_EASY_ID reported 100", Play.output.ToString());
			Assert.Contains("reported to LEADERBOARD_QUICKPLAY_EASY_ID", Play.output.ToString());

			// A slower 12-second win must leave the best time at 00:10.
			Play.Run("press Restart", "wait 3", "press Play", "wait 12", "key Alpha2", "wait 1");
			Assert.Equal("BEST 00:10", LevelLogic.instance.bestScoreText.text);
			Play.Run("press Restart", "wait 3", "press Play", "key Alpha1", "wait 1");
			// A loss shows no time.
			Assert.Equal("TIME --:--", LevelLogic.instance.currentScoreText.text);
			Assert.True(LevelLogic.instance.defeatPanel.activeSelf);
		}

		[Fact]
		public void VersusTrainsFromBothBarsAndShowsTheWinner()
		{
			Play.Start("--editor", "--platform", "Android");
			// Presses on both bars are made after Play, and each castle is expected to train one
			// unit.
			Play.Run("press Versus", "wait 1", "press Versus1", "wait 1", "press SocialsYes", "wait 2", "press Play", "wait 2", "press P2-1", "press P1-2");
			LevelLogic level = LevelLogic.instance;
			Assert.Equal(1, level.player2Castle.unitCount);
			Assert.Equal(1, level.player1Castle.unitCount);
			Play.Run("key Alpha1", "wait 1");
			Assert.True(level.player2VictoryPanel.activeSelf);
			Assert.Contains("ACHIEVEMENT_VERSUS_SMALL_ID", Play.output.ToString());
		}

		[Fact]
		public void PauseResumeRestartAndEditorKeys()
		{
			LevelLogic level = Play.Level(GameMode.Quick, 2, "--editor");
			Play.Run("wait 4", "press Pause", "wait 1");
			Assert.Contains("panels: PausePanel", Play.Screen);
			// Pausing stops game time and mutes the music.
			Assert.Equal(0, Time.timeScale);
			Assert.Contains("(muted)", Play.Screen);
			Play.Run("press Resume", "wait 1");
			Assert.Equal(1, Time.timeScale);
			Play.Run("key Escape", "wait 1");
			Assert.True(level.pausePanel.activeSelf);
			// The Alpha3 and Alpha4 editor keys bring the first tower of each castle down to 0
			// health.
			Play.Run("press Resume", "key Alpha3", "key Alpha4");
			Assert.Equal(0, level.player1Castle.towers[0].health);
			Assert.Equal(0, level.player2Castle.towers[0].health);
			Play.Run("wait 1", "press Pause", "wait 1", "press Restart", "wait 3");
			// Restart builds a new LevelLogic and does not reuse the old one.
			Assert.NotSame(level, LevelLogic.instance);
			Assert.Equal("Level", Play.Scene);
			Play.Run("press Play", "wait 1", "press Pause", "wait 1", "press Exit", "wait 4");
			Assert.Equal("MainMenu", Play.Scene);
		}

		[Fact]
		public void LevelMusicRotatesBeforeATrackEndsIsMutedWhilePausedAndGivesWayToTheMenuMusic()
		{
			Play.Level(GameMode.Story, 1);
			Play.Run("wait 0.5", "press Pause", "wait 1");
			Assert.Contains("(muted)", Play.Screen);
			AudioSource music = SoundManager.instance.GetComponent<AudioSource>();
			Play.Run("press Resume", "wait 2");
			string first = music.clip.name;
			Assert.StartsWith("LevelMusic", first);
			// Seeking to 3.1 seconds before the end means that after 2.2 seconds about 0.9 seconds
			// of the track remain, so a new clip at that point shows the switch happens before the
			// end.
			music.time = music.clip.length - 3.1f;
			Play.Run("wait 0.2", "wait 2");
			Assert.NotEqual(first, music.clip.name);
			Assert.StartsWith("LevelMusic", music.clip.name);
			Play.Run("press Pause", "wait 1", "press Exit", "wait 4");
			Assert.Equal("Map", Play.Scene);
			// The trailing newline requires that nothing follows MenuMusic in the music line.
			Assert.Contains("music: MenuMusic\n", Play.Screen);
		}

		[Fact]
		public void AnAdShowsBetweenLevelsWhenDueAndTheLevelWaitsForIt()
		{
			LevelLogic level = Play.Level(GameMode.Quick, 1, "--platform", "Android");
			Assert.DoesNotContain("ad shown", Play.output.ToString());
			// After 61 seconds an ad is due on Android, and the restarted level is not yet built
			// 1.1 seconds later while the ad shows.
			Play.Run("wait 61", "press Pause", "wait 1", "press Restart", "wait 1.1");
			Assert.Contains("ad shown", Play.output.ToString());
			Assert.Null(LevelLogic.instance.player1Castle);
			Play.Run("wait 1");
			Assert.NotNull(LevelLogic.instance.player1Castle);
			// Once the level loads, lastAdTime is expected to be back at 0.
			Assert.Equal(0, AdManager.instance.lastAdTime);

			Play.Level(GameMode.Quick, 1, "--platform", "LinuxPlayer");
			// On Linux no ad shows on restart, even with lastAdTime set to 100.
			AdManager.instance.lastAdTime = 100;
			Play.Run("press Pause", "wait 1", "press Restart", "wait 2");
			Assert.DoesNotContain("ad shown", Play.output.ToString());
		}
	}
}
