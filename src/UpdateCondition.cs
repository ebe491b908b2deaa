// Why machine displays are being refreshed.
public enum UpdateCondition
{
	OnDisplayRootInitialized,
	OnClickedLocked,
	OnOtherClicked,
}
