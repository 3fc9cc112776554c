/*
 * Connects to the platform game service for achievements and leaderboards. Start signs in
 * automatically only when an earlier sign-in succeeded, which is recorded in PlayerPrefs.
 * Authenticate first runs Activate, which fills the name-to-ID maps once and, on Android, sets up
 * Google Play Games as the Social backend. The report and show methods need the authenticated
 * flag, and only a successful sign-in sets it, so the maps are always filled when they are read.
 */
using UnityEngine;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

namespace Game
{
	public class SocialManager : Base.BaseSingleton<SocialManager>
	{
		public enum AchievementsName
		{
			Story_Complete,
			QuickPlay_Easy,
			QuickPlay_Normal,
			QuickPlay_Hard,
			Versus_Small,
			Versus_Medium,
			Versus_Large
		}

		public enum LeaderBoardsName
		{
			QuickPlay_Easy,
			QuickPlay_Normal,
			QuickPlay_Hard
		}

		/// <summary>
		/// Filled only by Activate, and stays empty on platforms other than Android and iPhone.
		/// </summary>
		Dictionary<AchievementsName, string> achievementsList = new Dictionary<AchievementsName, string>();
		Dictionary<LeaderBoardsName, string> leaderBoardsList = new Dictionary<LeaderBoardsName, string>();
		/// <summary>
		/// Set only from a sign-in result, and gates every report and UI call.
		/// </summary>
		bool authenticated;
		/// <summary>
		/// Guards Activate so the maps are filled once, because Dictionary.Add would throw on a
		/// second pass with the same keys.
		/// </summary>
		bool activated;

		void Start()
		{
			authenticated = false;
			activated = false;

			// The flag is written only after a successful sign-in, so a first-time player is not
			// prompted at launch.
			if(PlayerPrefs.HasKey("AcceptedSocials") && PlayerPrefs.GetInt("AcceptedSocials") == 1)
				Authenticate();
		}

		void Activate()
		{
			// On any other platform activated stays false, so Authenticate only runs its callback.
			if(!activated && LevelConfig.publish_socials)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					achievementsList.Add(AchievementsName.Story_Complete, "ACHIEVEMENT_STORY_COMPLETE_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Easy, "ACHIEVEMENT_QUICKPLAY_EASY_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Normal, "ACHIEVEMENT_QUICKPLAY_NORMAL_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Hard, "ACHIEVEMENT_QUICKPLAY_HARD_ID");
					achievementsList.Add(AchievementsName.Versus_Small, "ACHIEVEMENT_VERSUS_SMALL_ID");
					achievementsList.Add(AchievementsName.Versus_Medium, "ACHIEVEMENT_VERSUS_MEDIUM_ID");
					achievementsList.Add(AchievementsName.Versus_Large, "ACHIEVEMENT_VERSUS_LARGE_ID");

					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Easy, "LEADERBOARD_QUICKPLAY_EASY_ID");
					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Normal, "LEADERBOARD_QUICKPLAY_NORMAL_ID");
					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Hard, "LEADERBOARD_QUICKPLAY_HARD_ID");

					// Uses the default client configuration, and PlayGamesPlatform.Activate routes
					// Social calls to Google Play Games.
					PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().Build();
					PlayGamesPlatform.InitializeInstance(config);
					PlayGamesPlatform.DebugLogEnabled = false;
					PlayGamesPlatform.Activate();

					activated = true;
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// There is no plugin setup here, so Social uses the platform's default
					// service.
					achievementsList.Add(AchievementsName.Story_Complete, "ACHIEVEMENT_STORY_COMPLETE_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Easy, "ACHIEVEMENT_QUICKPLAY_EASY_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Normal, "ACHIEVEMENT_QUICKPLAY_NORMAL_ID");
					achievementsList.Add(AchievementsName.QuickPlay_Hard, "ACHIEVEMENT_QUICKPLAY_HARD_ID");
					achievementsList.Add(AchievementsName.Versus_Small, "ACHIEVEMENT_VERSUS_SMALL_ID");
					achievementsList.Add(AchievementsName.Versus_Medium, "ACHIEVEMENT_VERSUS_MEDIUM_ID");
					achievementsList.Add(AchievementsName.Versus_Large, "ACHIEVEMENT_VERSUS_LARGE_ID");

					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Easy, "LEADERBOARD_QUICKPLAY_EASY_ID");
					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Normal, "LEADERBOARD_QUICKPLAY_NORMAL_ID");
					leaderBoardsList.Add(LeaderBoardsName.QuickPlay_Hard, "LEADERBOARD_QUICKPLAY_HARD_ID");

					activated = true;
				}
			}
		}

		/// <summary>
		/// Every path ends by invoking the callback, whether sign-in succeeds, fails or is skipped,
		/// so callers can chain work on it.
		/// </summary>
		public void Authenticate(System.Action callback = null)
		{
			Activate();
			if(activated && LevelConfig.publish_socials)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					Social.localUser.Authenticate((bool success) =>
					{
						// A failure sets authenticated to false but leaves an earlier
						// AcceptedSocials flag in place, so automatic sign-in is tried again at
						// the next launch.
						authenticated = success;
						if(success)
							PlayerPrefs.SetInt("AcceptedSocials", 1);
						if(callback != null)
							callback();
					});
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Social.localUser.Authenticate((bool success) =>
					{
						authenticated = success;
						if(success)
							PlayerPrefs.SetInt("AcceptedSocials", 1);
						if(callback != null)
							callback();
					});
				}
				else if(callback != null)
					callback();
			}
			else if(callback != null)
				callback();
		}

		public void ShowAchievements()
		{
			if(authenticated)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					Social.ShowAchievementsUI();
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Social.ShowAchievementsUI();
				}
			}
			else
			{
				// When not yet signed in, tries to sign in first and opens the UI only if that
				// succeeded.
				Authenticate(()=>
				{
					if(authenticated)
					{
						if(Application.platform == RuntimePlatform.Android)
						{
							Social.ShowAchievementsUI();
						}
						else if(Application.platform == RuntimePlatform.IPhonePlayer)
						{
							Social.ShowAchievementsUI();
						}
					}
				});
			}
		}

		public void CompleteAchievement(AchievementsName name)
		{
			// Does nothing when not signed in, and the progress is not stored for later.
			if(authenticated)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					// 100 marks the achievement complete. The result callback is ignored, so a
					// failed report is not retried.
					Social.ReportProgress(achievementsList[name], 100.0f, (bool success) => {	});
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Social.ReportProgress(achievementsList[name], 100.0f, (bool success) => {	});
				}
			}
		}

		public void ShowLeaderBoards()
		{
			if(authenticated)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					Social.ShowLeaderboardUI();
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					Social.ShowLeaderboardUI();
				}
			}
			else
			{
				// Same sign-in-then-show flow as ShowAchievements.
				Authenticate(()=>
				{
					if(authenticated)
					{
						if(Application.platform == RuntimePlatform.Android)
						{
							Social.ShowLeaderboardUI();
						}
						else if(Application.platform == RuntimePlatform.IPhonePlayer)
						{
							Social.ShowLeaderboardUI();
						}
					}
				});
			}
		}

		public void AddToLeaderBoard(LeaderBoardsName name, int value)
		{
			if(authenticated)
			{
				if(Application.platform == RuntimePlatform.Android)
				{
					Social.ReportScore(value, leaderBoardsList[name], (bool success) => {	});
				}
				else if(Application.platform == RuntimePlatform.IPhonePlayer)
				{
					// iPhone reports the score divided by 1000 and rounded, while Android reports
					// it raw. For example, 12600 becomes 13, and 12500 becomes 12 because
					// Mathf.RoundToInt rounds halves to even.
					Social.ReportScore(Mathf.RoundToInt(value / 1000f), leaderBoardsList[name], (bool success) => {	});
				}
			}
		}
	}
}
