// Stand-in for the parts of the Google Play Games plugin that src calls but does not hold:
// PlayGamesPlatform, PlayGamesClientConfiguration, PlayGamesUserProfile and ResponseStatus.
using System;

namespace GooglePlayGames
{
	public class PlayGamesPlatform
	{
		public static bool DebugLogEnabled;
		public static void InitializeInstance(BasicApi.PlayGamesClientConfiguration config) { }
		public static void Activate() => Console.WriteLine("play games activated");
	}

	public class PlayGamesUserProfile
	{
		internal protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { }
	}
}

namespace GooglePlayGames.BasicApi
{
	/// <summary>Failures below zero, successes above.</summary>
	public enum ResponseStatus
	{
		Success = 1,
		NotAuthorized = -2
	}

	public class PlayGamesClientConfiguration
	{
		public class Builder
		{
			public PlayGamesClientConfiguration Build() => new PlayGamesClientConfiguration();
		}
	}
}
