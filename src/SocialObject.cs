// What a social request is about; the names are the server's route names.
public enum SocialObject
{
	profile,
	follows,
	blocked,
	wall_post,
	donations,
	online,
	new_player_gifts,
}
