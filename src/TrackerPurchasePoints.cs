// Where in the game a purchase was started, for tracking.
public enum TrackerPurchasePoints
{
	None = 0,
	Store_Lobby_Button,
	Store_Game_Button,
	Auto_Store_Popup_OOC,
	Auto_Sale_Popup_Lobby,
	Auto_Sale_Popup_Game,
	Daily_Goals_Popup,
	Double_Up,
	Respin_Freespin,
	Chain_Bonus,
	Pyramid,
	Scratchard,
	Fast_Fortune,
	Multiplier_Wheel,
	Perk_Banner,
	Remove_Ads,
	Tournament_Jackpot_2nd_Chance,
	Resumed,
}
