// Stand-in for the parts of the Google Play Games plugin that src calls but does not hold:
// PlayGamesPlatform, PlayGamesClientConfiguration, PlayGamesUserProfile and ResponseStatus.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		internal static BasicApi.PlayGamesClientConfiguration configuration;
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) => configuration = config;
		public static void Activate() => Console.WriteLine("play games activated");
	}

	public class PlayGamesUserProfile
	{
		public string userName { get; }
		public string id { get; }
		public string avatarUrl { get; }
		internal protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl)
		{
			userName = displayName; id = playerId; this.avatarUrl = avatarUrl;
		}
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Failures below zero, successes above.</summary>
	public enum ResponseStatus
	{
		Success = 1,
		SuccessWithStale = 2,
		InternalError = -1,
		NotAuthorized = -2,
		Timeout = -3
	}

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}
