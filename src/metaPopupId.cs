// Queue priorities (lower shows first) of popups the game opens through the connectionless popup manager.
public enum metaPopupId
{
	OutOfCredits = 120,
	StoreButton = 121,
	MoreGamesPopup = 125,
	AwardPopup = 126,
}
