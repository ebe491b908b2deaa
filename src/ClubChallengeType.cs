// What a club-versus-club challenge scores; the server names it by the lower-case member name.
public enum ClubChallengeType
{
	CLUB_POINTS,
	WINNINGS_FROM_BIG_WINS,
	BONUS_WHEEL_WINNINGS,
	TOURNAMENT_WINNINGS
}
