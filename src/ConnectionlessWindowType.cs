// Which connectionless popup a ConnectionlessPopupButton opens.
public enum ConnectionlessWindowType
{
	/// <summary>
	/// Members are numbered from 0 in this order, so inserting or reordering members shifts the
	/// value of every later member, including values stored by number.
	/// </summary>
	MoreGamesWindow,
	WatchVideosPopupStandalone,
	SettingsWindow,
	DailyGoals,
	DoubleUp,
	DailyTresure,
	SecretGift,
	LimitedTimePerks,
	BonusCollect,
	BonusPerkInfo,
	ClubsHowToPlay,
	ConfirmJoinClub,
	PlayerProfile,
	ClubsDailyReport,
	OnlinePlayers,
	DonateFlyout,
	DonorsFlyout,
	AchvFlyout,
	AchvToast,
	JackpotTooltip,
	TheVault,
	RebuyWindow
}
