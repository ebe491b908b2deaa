// Tabs of the player profile; values match the tab buttons' order.
public enum ProfileTab
{
	Profile = 0,
	WallPost,
	Friends,
	Following,
	Followers,
}
