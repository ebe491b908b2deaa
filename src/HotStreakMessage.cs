/*
 * A hot-streak banner that hides the top status bar while it is shown. About 0.35 s after each
 * OnPlayerWin it writes a total into its count-up label.
 */
using UnityEngine;
using System; 

public class HotStreakMessage : MonoBehaviour 
{
	[SerializeField] private CountUpLabel winningsLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPlayerWin");
	}

	public void PlayIntialLockedParticle()
	{
		// Plays the streak burst on the last reel, index numberOfReels - 1.
		MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeStreakParticleBurst>(SlotsEngine.Instance.machine.numberOfReels - 1);
	}

	public void Show()
	{
		MonoSingleton<GameControlUI>.Instance.HideStatusBar (ToggleStatusBarPosition.ControlsType.TopStatusBar);
		NGUITools.SetActive(gameObject,true);
	}
	
	public void Hide()
	{
		MonoSingleton<GameControlUI>.Instance.ShowStatusBar (ToggleStatusBarPosition.ControlsType.TopStatusBar);
		NGUITools.SetActive(gameObject,false);
	}

	private void OnPlayerWin()
	{
		// Dropping any pending SetTotalWin means rapid wins produce a single update.
		CancelInvoke();
		Invoke("SetTotalWin", 0.35f);
	}

	private void SetTotalWin()
	{
		//when going back to game from StoreUI
		if(gameObject.activeSelf)
		{
			SlotsEngine engine = SlotsEngine.Instance;
			// A big-win event shows this spin's finalCreditPayout; any other case shows the
			// running free-spin total.
			winningsLabel.SetText(engine.currentGameEvent != null && engine.currentGameEvent.type == GameEvent.Type.BigWins ? engine.machine.finalCreditPayout : SlotsEngine.Instance.machine.totalFreespinPayout);
		}
	}
}
