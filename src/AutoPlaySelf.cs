/*
 * Drives an unattended play session. Init raises the static playing flag, draws a random spin
 * count for the next level change, subscribes to spin and mini-game notifications and schedules a
 * spin. The counters are static and survive scene loads, so Awake calls Init again in each new
 * scene while playing is still set. updateInfoLabel shows the running totals, memory and uptime.
 */
using UnityEngine;

public class AutoPlaySelf : MonoBehaviour {
	/// <summary>
	/// Static and shared with AutoPressIfAutoPlay, which only auto-clicks while this is true.
	/// </summary>
	public static bool playing = false;
	
	public static int spinsPlayed = 0;
	public static int stairwaysPlayed = 0;
	public static int levelsPlayed = 0;
	
	public UIPanel infoPanel;
	public UILabel infoLabel;
	public UIButton backButtonForLevelChange;

	public int spinsLeft = 500;
	
	public int spinsMin = 5;
	public int spinsMax = 15;

	public string GameSceneName = "Bible_Game";
	public string MainMenuSceneName = "Bible_MainMenu";
	
	public void Awake() {
		if (infoPanel) {
			NGUITools.SetActive(infoPanel.gameObject, false);
		}
		if (playing)
			Init();
	}
	
	public void Init() {
		print("Auto Play");
		playing = true;
		// The upper bound is exclusive for ints, so the defaults 5 and 15 give 5 to 14 spins.
		spinsLeft = UnityEngine.Random.Range(spinsMin, spinsMax);
		
		updateInfoLabel();
		
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );
		NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
        NotificationCenter.DefaultCenter.AddObserver(this, "OnMiniGameComplete");

		if (infoPanel) {
			NGUITools.SetActive(infoPanel.gameObject, true);
		}
		// The half-second delay lets the scene settle before the first spin is requested by method
		// name.
		Invoke("SpinAgain", 0.5f);
	}

	public void Play() {
		playing = true;
		Init();
	}

	/// <summary>
	/// Only hides the panel and clears the flag, so the notification observers stay registered.
	/// </summary>
	public void Stop() {
		playing = false;
		if (infoPanel){
			NGUITools.SetActive(infoPanel.gameObject, false);
		}
	}
	
	// Named by Init's Invoke and the spin notifications it observes: a spin through the engine once its reels are built
	// and it is idle, each spin counted, and after the last one the back button, to the lobby, whose
	// AutoPressIfAutoPlay picks the next machine.
	public void SpinAgain() {
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.IsIdle() && MonoSingleton<ReelsManager>.Instance.IsInitialized)
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.PlayerPressSpinButton();
		else
			Invoke("SpinAgain", 0.5f);
	}

	public void OnSpinStarted(Notification notification) {
		++spinsPlayed;
		--spinsLeft;
		updateInfoLabel();
	}

	public void OnSpinEnded(Notification notification) {
		if (!playing)
			return;
		if (spinsLeft > 0)
			Invoke("SpinAgain", 0.5f);
		else if (backButtonForLevelChange)
			backButtonForLevelChange.SendMessage("OnClick");
	}

	public void OnMiniGameComplete(Notification notification) {
		++stairwaysPlayed;
		updateInfoLabel();
	}
	
	public void updateInfoLabel() {
		// Real time since startup is turned into ticks; for example 3725.5 seconds formats as
		// 01:02:05, and Hours wraps after 24.
		System.TimeSpan interval = new System.TimeSpan((long)(Time.realtimeSinceStartup * System.TimeSpan.TicksPerSecond));
     
		string uptime = string.Format("{0:D2}:{1:D2}:{2:D2}", 
 			interval.Hours, 
			interval.Minutes,
 			interval.Seconds);
		
		string s = string.Empty;
		// Nothing is built or logged when no label is assigned.
		if (infoLabel) {
			s = "Total Spins: " + spinsPlayed.ToString ("#,##0") + 
				"\nTotal Stairways: " + stairwaysPlayed.ToString ("#,##0") + 
				"\nTotal Level Loads: " + levelsPlayed.ToString("#,##0") + " (next in " + spinsLeft + " spins)" + 
				"\nMem: " + System.GC.GetTotalMemory(false).ToString ("#,##0") + 
				"\nUptime: " + uptime;
			infoLabel.text = s;
			Debug.Log(s);
		}		
	}
}
