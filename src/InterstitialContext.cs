// Where in the game an interstitial ad is shown.
public enum InterstitialContext
{
	INGAME,
	OOCFLOW,
	EXTERNAL_FEATURE
}
