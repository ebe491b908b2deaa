/*
 * Shows a scrollable read-only panel of the current configuration keys, ad state, the last error,
 * player fields, purchase history and player statistics. While activate is true, OnGUI rebuilds
 * the whole panel on every pass and reads each value live from App, AdsWrapper and ErrorReporter,
 * so nothing is cached. The scroll offset is kept in a field so that scrolling persists between
 * passes.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DebugBackend : MonoBehaviour
{
    public Vector2 scrollPosition;
    public bool activate;
    public GUISkin guiSkin;

    /// <summary>
    /// Static, so all instances share these styles, and each instance's Awake overwrites the
    /// background texture.
    /// </summary>
    private static GUIStyle labelStyle = new GUIStyle();
    private static GUIStyle backgroundStyle = new GUIStyle();
    /// <summary>
    /// Captured when the component is created and never updated, so later screen size changes do
    /// not resize the panel.
    /// </summary>
    private Vector2 windowSize = new Vector2(Screen.width, Screen.height);
    public static string LatestError = "None";
    public static string LatestStackTrace = "No Stack Trace";

    void Awake()
    {
        labelStyle.normal.textColor = Color.green;

        Texture2D debugBG = new Texture2D((int)(Screen.width * 0.5), (int)(Screen.height * 0.8));
        debugBG.name = "DebugBackend_BG";
        if (backgroundStyle.normal.background != null)
            Destroy(backgroundStyle.normal.background);
        backgroundStyle.normal.background = debugBG;

    }

    public void OnGUI()
    {
        // The skin is assigned before the activate check, so it is set on every pass even while
        // the panel is hidden.
        GUI.skin = guiSkin;

        if (activate == false)
            return;

        GUI.color = Color.black;
        // The area is centred horizontally; on a 1000x800 screen it is x 200, y 80, 600 wide and
        // 640 high.
        GUILayout.BeginArea(new Rect(Screen.width * 0.2f, Screen.height * 0.1f, windowSize.x * 0.6f, windowSize.y * 0.8f));
        GUILayout.BeginHorizontal(backgroundStyle);
        GUI.color = Color.green;
        // Clearing activate hides the panel from the next pass on.
        if (GUILayout.Button("X", GUILayout.Width(44), GUILayout.Height(33)))
            activate = false;

        // BeginScrollView returns the updated offset, and storing it back is what lets dragging
        // move the view.
        scrollPosition = GUILayout.BeginScrollView(scrollPosition);

        GUILayout.Label(".: CURRENT GAME CONFIGURATION :.\n");
        GUILayout.Label("- Current GameName: " + App.Configuration.appConfig.gameName);
        GUILayout.Label("- Current Server: " + App.Configuration.appConfig.GetServerURL());
        GUILayout.Label("- Current DataPath: " + Application.dataPath + "/Resources/data/" + App.Configuration.appConfig.ResourcesDataPath);
        // Each key is looked up through Key on every repaint, so config changes show up
        // immediately.
        GUILayout.Label("- Purchases Key: " + App.Configuration.appConfig.Key("googlePlayKey"));
        GUILayout.Label("- No Ads Upgrade Key: " + App.Configuration.appConfig.Key("noAdsUpgrade"));
        GUILayout.Label("- Tapjoy Key: " + App.Configuration.appConfig.Key("tapjoyKey"));
        GUILayout.Label("- Tapjoy Secret: " + App.Configuration.appConfig.Key("tapjoySecret"));
        GUILayout.Label("- Burstly App Id: " + App.Configuration.appConfig.Key("burstlyAppId"));
        GUILayout.Label("- Burstly Offerwall Zone Id: " + App.Configuration.appConfig.Key("burstlyOfferwallZoneId"));
        GUILayout.Label("- Burstly Video Zone Id: " + App.Configuration.appConfig.Key("burstlyVideoZoneId"));
        GUILayout.Label("- Market URL: " + App.Configuration.appConfig.Key("marketUrl"));
        GUILayout.Label("- Burstly Currency: " + App.Configuration.appConfig.Key("burstlyCurrency"));
        GUILayout.Label("- Chartboost App Id: " + App.Configuration.appConfig.Key("chartboostAppId"));
        GUILayout.Label("- Chartboost App Signature: " + App.Configuration.appConfig.Key("chartboostAppSignature") + "\n");
        GUILayout.Label("- AllowedDevices: " + AllowedDevices.AllowedId);

        // The ads check is run again on every repaint to build this label.
        GUILayout.Label("- Ads Enabled? : " + AdsWrapper.InterstitialAdsEnabled() + "\n");
        // The result of this call is discarded, and the label above shows the fresh value on the
        // next pass.
        if (GUILayout.Button("Call AdsEnabled", GUILayout.Width(150), GUILayout.Height(60))) AdsWrapper.InterstitialAdsEnabled();

        GUILayout.Label("- ERRORS:");
        // Reads ErrorReporter, not the LatestError and LatestStackTrace fields of this class.
        GUILayout.Label("-- Last Error: " + ErrorReporter.LastError);
        GUILayout.Label("-- Last Stacktrace: " + ErrorReporter.LastStackTrace);

        GUILayout.Label("- PLAYER:");
        GUILayout.Label("-- Level: " + App.Player.level);
        GUILayout.Label("-- Experience: " + App.Player.experience);
        GUILayout.Label("-- Credits: " + App.Player.credits);
        GUILayout.Label("-- Keys: " + App.Player.Properties.keys);
        GUILayout.Label("-- Coins: " + App.Player.Properties.coins);
        GUILayout.Label("-- Powerups: " + App.Player.Properties.powerups.Count);
        GUILayout.Label("-- Eggs: " + App.Player.Properties.Eggs.Count);

        GUILayout.Label("-- Player Id: " + App.Player.id);
        GUILayout.Label("-- Support id: " + App.Player.support);
        GUILayout.Label("-- Ads Package?: " + App.Player.no_ads);
        GUILayout.Label("-- Unique Device Id: " + App.Player.uuid + "\n");

        GUILayout.Label("- PURCHASES :");
        GUILayout.Label("-- Max Item Purchased was: " + App.Player.MaxItemPurchased);
        GUILayout.Label("-- Last purchase was: " + App.Player.last_purchase);
        GUILayout.Label("-- Number of purchases: " + App.Player.NumPurchase);
        GUILayout.Label("-- Total Purchase: " + App.Player.TotalPurchase);
        GUILayout.Label("-- Bonuses Collected: " + App.Player.bonuses_collected);
        GUILayout.Label("-- Last bonus collected was: " + App.Player.last_daily_credits);

        GUILayout.Label("-- STATISTICS:");
        // The stats object is serialized to JSON on every repaint, so large stats cost time each
        // frame.
        GUILayout.Label("-- Player Stats: " + MiniJSON.Json.Serialize(App.Player.PLAYER_STATS));

        GUILayout.EndScrollView();

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
    }
}
