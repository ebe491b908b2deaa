// Verbs of a social request.
public enum SocialAction
{
	GET = 0,
	UPDATE,
	DELETE,
}
