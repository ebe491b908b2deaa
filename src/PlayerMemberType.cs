// Lists of the social stats whose entries can be marked seen.
public enum PlayerMemberType
{
	FRIENDS = 0,
	FOLLOWERS,
	WALLPOSTS,
}
