/*
 * Builds a debug readout as a table of NGUI labels, each cloned from one hidden template label and
 * keyed by name in a dictionary. AddInfo creates a row once, UpdateInfo rewrites a row and creates
 * it if needed, and Clear destroys every row. The base panel refreshes its screen, time and ad
 * rows once per second and then repositions the table. Subclasses supply their own Start and
 * Update, which Unity calls instead of these, and feed other rows through the same AddInfo and
 * UpdateInfo calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class DebugInfoPanel : MonoBehaviour
{
	/// <summary>
	/// The template row is hidden at Start, and each AddInfo clones it under its parent, so every
	/// row shares that parent.
	/// </summary>
	[SerializeField] public UILabel label;
	[SerializeField] public UITable table;
	private Localization localization;

	/// <summary>
	/// Seconds gathered since the last refresh, compared against tickInterval in Update.
	/// </summary>
	private float accumulatedTime = 0.0f;
	private float tickInterval    = 1.0f;

	protected string			   infoText   = string.Empty;
	protected Dictionary<string,UILabel> infoLabels = new Dictionary<string, UILabel>();

	void Start()
	{
		localization = FindObjectOfType(typeof(Localization)) as Localization;
		NGUITools.SetActive(this.label.gameObject,false);
		table.Reposition();
	}

	void Update()
	{
		// With 0.4 s frames the total goes 0.4, 0.8, 1.2, so the refresh happens on the third
		// frame; resetting to zero drops the 0.2 s overshoot.
		accumulatedTime += Time.deltaTime;

		if (accumulatedTime < tickInterval)
		{
			return;
		}

		accumulatedTime = 0.0f;
		table.Reposition();
		DebugInfoPanelUpdateInfo();
	}

	void DebugInfoPanelUpdateInfo()
	{
		UpdateInfo("Screen Size", ScreenInfo(),true);

		// showName is false here, so the readable prefix is written into the text itself.
		UpdateInfo("Time Since Start","Time Since Start: "+Time.time.ToString("n2"),false);

		UpdateInfo("Video Ad Info",VideoAdInfo(),false);
		
		UpdateInfo("Ads Info",AdInfo(),true);
	}

	/// <summary>
	/// The rows added here (game name, platform, fonts) keep this first text, because later AddInfo
	/// calls with the same name return early. The font list is scanned only at this point.
	/// </summary>
	public void DebugInfoPanelInitialRefresh()
	{
		AddInfo("Game Name", SlotsApp.game.ToString(),false);

		AddInfo("Platform Info",DebugGame.PlatformInfo,false);
		UpdateInfo("Screen Size", ScreenInfo(),true);
		// This time row has no prefix until the next one-second tick rewrites it with one.
		UpdateInfo("Time Since Start",Time.time.ToString("n2"),false);
		AddInfo("Font Info", FontInfo(),true);
		UpdateInfo("Video Ad Info",VideoAdInfo(),false);
		UpdateInfo("Ads Info",AdInfo(),true);

	}

	private string VideoAdInfo()
	{
		return 
			"[44ffff]%%%%%%% VIDEOS INFO %%%%%%%[-] \n AdsWrapper.videoRewardsAvailable(): " + AdsWrapper.VideoRewardsAvailable() + " ... \n " 
				+ "***** Application.isEditor: " +Application.isEditor + "\n "
				+ "***** AdsWrapper.IsPurchaser(): " +AdsWrapper.IsPurchaser() + "\n "
				+ "***** AdsWrapper.videoRewardsCount: "+AdsWrapper.videoRewardsCount + "\n "
				+ "SponsorPayPluginManager.OffersAvailable: " + SponsorPayPlugin.OffersAvailable;
	}

	private string AdInfo()
	{
		return "[[44ffff]####### ADS INFO #######[-] \n "
			+ "AdsWrapper.Available() [initialized & platform supported]: " +AdsWrapper.Available() + "\n "
			+ "AdsWrapper.initialized: " +AdsWrapper.initialized + "\n "
				+ "          !AdsWrapper.IsPurchaser() " +(!AdsWrapper.IsPurchaser() )+ "\n "
				+ "          !AllowedDevices.isLowEndDevice() " +(!AllowedDevices.isLowEndDevice() )+ "\n "
				+ "          !AllowedDevices.isRunningOutOfMemory() " +(!AllowedDevices.isRunningOutOfMemory() )+ "\n "
				+ "          AdsWrapper.ExcludedGamesFilter() " +(AdsWrapper.ExcludedGamesFilter() )+ "\n "
			+ "AdsWrapper.gamesPlayed (no-win spins): " +AdsWrapper.gamesPlayed + "/" +AdsWrapper.GamesToShowInterstitials + "\n "
			+ "AdsWrapper.gamesToShowInterstitials: " +AdsWrapper.GamesToShowInterstitials + "\n"
			+ "$%$%$%$%$%$%$%$%$%$%$ AdsWrapper.InterstitialOOCEnabled(): " + AdsWrapper.InterstitialOOCEnabled() + "\n "
			+ "AdsWrapper.InterstitialAdsEnabled(): " +AdsWrapper.InterstitialAdsEnabled() + " ... \n "  
				+ "~~~~~ AdsWrapper.initialized: " +AdsWrapper.initialized + "\n "
				+ "~~~~~ AdsWrapper.IsPurchaser(): " +AdsWrapper.IsPurchaser() + "\n "
				+ "~~~~~ RemoveAdsPurchasedHandler.PurchasedRemoveAds: " + RemoveAdsPurchasedHandler.PurchasedRemoveAds + "\n "
				+ "~~~~~ AdsWrapper.specificGameLogic() [FEATURE LOCKER 'ADS']: " +AdsWrapper.CanShowAds() + "\n"
			+ "App.Player.TotalPurchase: " +App.Player.TotalPurchase +"\n";
	}

	private string ScreenInfo()
	{
		// For a 1920x1080 screen this gives "1920x1080 [999999]AR: 1.778[-]"; the bracketed codes
		// are NGUI colour tags.
		return Screen.width.ToString() + "x" + Screen.height.ToString() + " [999999]AR: " + ((float)Screen.width/Screen.height).ToString("n3")+ "[-]";
	}

	private string FontInfo()
	{
		// FindObjectsOfTypeAll also returns loaded fonts that are not in the scene. Dynamic fonts
		// and fonts with a replacement are tinted and tagged.
		Object[] list = Resources.FindObjectsOfTypeAll(typeof(UIFont));
		string listText = "\nUIFonts (" + list.Length + ")\n ";
		foreach (UIFont font in list)
		{
			if (font.isDynamic)
				listText += "[ffccdd]"+font.name + "(dynamic)"+"[-]\n";
			else if (font.replacement!=null)
				listText += "[bbbbcc]"+font.name + "(ref)"+"[-]\n";
			else
				listText += font.name+"\n";
		}

		return listText;

	}

	private string LanguageInfo()
	{
		return   "\nSystem Language : "+Application.systemLanguage.ToString()
				+	"\n System CultureInfo : " +CultureInfo.CurrentCulture.Name + " / " +CultureInfo.CurrentCulture.Parent.Name 
				+	"\n System CurrentUICulture : " +CultureInfo.CurrentUICulture.Name 
				+	"\n PlayerPrefs i18n: " + PlayerPrefs.GetString("i18n")
				+	"\n Localization: " +localization.currentLanguage;
	}

	private string CurrentLevelInfo()
	{
		if (Game.currentScene != Game.Scenes.pickgame)
		{
			return "\n[ff4499]" +LevelManager.CurrentLevel.levelName + "[-]"
			+ "\n" + "  " + "[999999]price:[-] " + LevelManager.CurrentLevel.price.ToString("0.00") + "  " + "[999999]hasPowerSpins:[-] " + LevelManager.CurrentLevel.hasPowerSpins.ToString()+ "  " + "[999999]miniGame:[-] " +LevelManager.CurrentLevel.miniGame.ToString();
		}
		return string.Empty;//no current level if on pickgame scene
	}

	private string GetActiveWindows()
	{
		return "[999999]Active windows: [-]" +OtherWindowsManager.Instance.DebugGetActiveWindowsCount() +"\n"+
			"[999999]Queued Windows: [-]" + OtherWindowsManager.Instance.DebugGetQueuedWindowsCount() + "\n" +
			"[5555ff]" + OtherWindowsManager.Instance.GetActiveWindowNames("\n")+"[-]\n" +OtherWindowsManager.Instance.GetQueuedWindowNames() ;
	}

	public void AddInfo(string name, string text, bool showName = true)
	{
		// A duplicate name leaves the existing row and its text untouched.
		if (infoLabels.ContainsKey(name)) 
		{
			return;
		}
		// The clone's GameObject takes the row name, and Clear relies on that name to find it
		// again.
		GameObject go = NGUITools.AddChild(this.label.transform.parent.gameObject, this.label.gameObject);
		go.name = name;
		UILabel goLabel = go.GetComponent<UILabel>();
		// The template is hidden, so the clone's label and object have to be switched on
		// explicitly.
		goLabel.enabled = true;
		NGUITools.SetActive(go.gameObject,true);
		if (showName)
			goLabel.text = "[44ffff]"+name+" : [-]"+text;
		else
			goLabel.text = text;
		goLabel.MakePixelPerfect();
		infoLabels.Add(name, goLabel);
	}

	public void UpdateInfo(string name, string text, bool showName = true)
	{
		if (!infoLabels.ContainsKey(name))
		{
			// A missing row is created with its name shown, and its text is then rewritten below
			// according to the caller's showName.
			AddInfo( name, text, true);
		}
		UILabel goLabel = infoLabels[name];
		if (showName)
			goLabel.text = "[44ffff]"+name+" : [-]"+text;
		else
			goLabel.text = text;
	}

	public void Clear()
	{
		// Rows are found again by GameObject name under the template's parent. Destroy takes
		// effect at the end of the frame.
		foreach (string name in infoLabels.Keys)
		{
			if (this.label.transform.parent.FindChild(name) != null){
				Destroy( this.label.transform.parent.FindChild(name).gameObject);				
			}
		}

		// Emptying the dictionary lets the same names be added again as fresh rows.
		infoLabels.Clear();
		this.table.Reposition();		
	}
}
