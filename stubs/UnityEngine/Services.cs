// Stand-ins for the services the game calls: the ad service (UnityEngine.Advertisements) and the
// social service (Social, UnityEngine.SocialPlatforms). They print what they do; an ad shows for
// one second of real time, and sign-in answers through its callback.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		static float shownUntil = -1;
		public static bool isSupported => true;
		public static bool isInitialized => true;
		public static bool IsReady() => true;
		public static bool isShowing => Time.unscaledTime < shownUntil;
		public static void Show()
		{
			shownUntil = Time.unscaledTime + 1;
			Console.WriteLine("ad shown");
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				authenticated = true;
				Console.WriteLine("signed in");
				callback(authenticated);
			}
		}

		public static ILocalUser localUser { get; } = new LocalUser();
		public static void ReportProgress(string id, double progress, Action<bool> callback)
		{
			Console.WriteLine("achievement " + id + " reported " + progress);
			callback(localUser.authenticated);
		}
		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Console.WriteLine("score " + score + " reported to " + board);
			callback(localUser.authenticated);
		}
		public static void ShowAchievementsUI() => Console.WriteLine("achievements shown");
		public static void ShowLeaderboardUI() => Console.WriteLine("leaderboards shown");
	}
}
