/*
 * Multiplayer player that adds nothing to a Play Games user profile.
 */
namespace GooglePlayGames.BasicApi.Multiplayer {

public class Player : PlayGamesUserProfile
{
	internal Player(string displayName, string playerId, string avatarUrl) : base(displayName, playerId, avatarUrl) {
	}
}
}
