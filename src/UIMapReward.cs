/*
 * Runs the level-up reward window on the map. Each enable wires the collect button once, shows the
 * player's level, plays the level-up sound, restarts the window tweens and fills the text from
 * whichever Economy reward flags are set. A collect click applies those same flags: credit bonus,
 * balance doubling, bonus-game reset or purchase doubler. It then schedules CloseAnimation, which
 * reverses the tweens and deactivates the window after the scale tween ends. Pending Invoke calls
 * are the shared timing state, cleared at each setup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class UIMapReward : MonoBehaviour 
{
	private const string REWARD_KEY = "Free_Credit";
	private const string PERIODIC_KEY = "periodicIncrease";
	private const string DOUBLEXP_KEY = "doubleEXP";
	private const string DOUBLEREWARD_KEY = "doubleReward";
	private const string DOUBLEPURCHASE_KEY = "doublePurchase";
	private const string GAME_KEY = "bonusGame";
	private const string COLLECT_KEY = "COLLECT";
	private const string CONTINUE_KEY = "CONTINUE";
	private const string PLAY_KEY = "PLAY";
	private const string MAX_BET_KEY = "max_bet_increase";
	public float rewardsClusterDelay = 0.5f;
	private string locationName = string.Empty;

	public UILabel levelLabel;
	public LevelUpRewardCluster rewardsCluster;

	public UITweener windowScaleTween;
	public UITweener windowBGFadeTween;
	public UIButton collectButton;
	public UILabel collectLabel;

	public UISprite locationSprite;

	public UILabel detailLabel;
	public GameObject betIncrGroup;
	public UILabel betIncrLabel;
	public GameObject bgCollect;
	public GameObject bgContinue;

	/// <summary>
	/// Guards against adding the click handler again on every enable. Unregister clears it on
	/// destroy.
	/// </summary>
	private bool hasRegistered = false;

	[SerializeField] private StatViewReplicator statViewReplicator;

	/// <summary>
	/// Applies the current reward without showing the window.
	/// </summary>
	public void InstantLevelUpLogicForHack() // DEBUG
	{
		SetUpRewardType();
		HandleClick();

		// This triggers everything that comes after level
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void OnEnable()
	{
		if (!hasRegistered) 
		{
			Register();
		}

		this.levelLabel.text = App.Player.level.ToString();
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.levelUp, "UI", false);
		this.InitializeAnimations();
		// Has to follow InitializeAnimations, whose CancelInvoke would otherwise cancel the
		// ShowRewardsCluster this schedules.
		this.SetUpRewardType();

		// For notifications
		if (SlotsApp.Data.IsNewMachineUnlocked(App.Player.level) != null)
		{
			SlotsApp.Data.AddNewlyUnlockedLocations(SlotsApp.Data.IsNewMachineUnlocked(App.Player.level));
		}
	}

	void OnDisable()
	{
		NGUITools.SetActive(this.rewardsCluster.gameObject, false);
		this.statViewReplicator.SetStatViewActive(false, false);
	}

	void OnDestroy()
	{
		Unregister();
	}


	#region Animation
	void InitializeAnimations()
	{
		this.collectButton.isEnabled = true;

		RewardsClusterSetActive(false);
		NGUITools.SetActive(this.rewardsCluster.coinStackManager.gameObject, false);

		NGUITools.SetActive(this.rewardsCluster.gameObject, false);

		// Cancel pending invokes
		CancelInvoke();

		this.windowScaleTween.Reset();
		this.windowScaleTween.Play(true);

		this.windowBGFadeTween.Reset();
		this.windowBGFadeTween.Play(true);
	}
	void CloseAnimation()
	{
		// Coroutines can't start on an inactive object, so a window already hidden is left as it
		// is.
		if( !this.gameObject.activeInHierarchy ) {
			return;
		}
		this.windowScaleTween.Play(false);
		this.windowBGFadeTween.Play(false);

		// Waits until the reversed scale tween has finished, counting its delay, before hiding the
		// window.
		StartCoroutine(this.yieldCloseWindow(this.windowScaleTween.duration + this.windowScaleTween.delay));
	}

	IEnumerator yieldCloseWindow(float delay)
	{
		yield return new WaitForSeconds(delay);
		MapHandler.Instance.mapManager.PlayAlphaTween();
		NGUITools.SetActive(this.gameObject, false);
	}
	#endregion

	private string GetLocalizedString(string key)
	{
		// An unmatched key returns an empty string. Several keys return fixed English text rather
		// than localized text.
		string toRet = string.Empty;
		switch(key) {
		case REWARD_KEY:
			toRet = Localization.Localize("free_chips_upper","Free Coins!");
			break;
		case PERIODIC_KEY:
			toRet = "Login Bonus Now Worth";
			break;
		case DOUBLEXP_KEY:
			toRet = "Next 20 Spins are Double XP!";
			break;
		case DOUBLEREWARD_KEY:
			toRet = "We doubled your Coin Balance!";
			break;
		case DOUBLEPURCHASE_KEY:
			toRet = "Recieve double coins on next purchase!";
			break;
		case GAME_KEY:
			toRet = "Bonus Game!";
			break;
		case COLLECT_KEY:
			toRet = Localization.Localize("collect", COLLECT_KEY);
			break;
		case CONTINUE_KEY:
			toRet = Localization.Localize(CONTINUE_KEY, CONTINUE_KEY);
			break;
		case PLAY_KEY:
			toRet = PLAY_KEY;
			break;
		case MAX_BET_KEY:
			toRet = Localization.Localize(MAX_BET_KEY, "Max Bet Increase!");
			break;
		}
		return toRet;
	}

	/// <summary>
	/// The first two flags are exclusive, but each later flag that is set overwrites both labels,
	/// so the last matching flag's text is shown. With both incLevelCreditBonus and doubleCredits
	/// set, ShowRewardsCluster is scheduled twice.
	/// </summary>
	void SetUpRewardType()
	{
		if(this.betIncrGroup) { this.betIncrGroup.SetActive(false); }
		if(this.bgCollect && this.bgContinue) 
		{
			this.bgCollect.SetActive(true);
			this.bgContinue.SetActive(false);
		}

		if (Economy.incLevelCreditBonus)
		{
			Debug.LogWarning("increase level credit bonus");
			this.detailLabel.text = this.GetLocalizedString(REWARD_KEY);
			Invoke("ShowRewardsCluster", rewardsClusterDelay);
			this.collectLabel.text = this.GetLocalizedString(COLLECT_KEY);
		}
		else if(Economy.incMaxBet)
		{
			Debug.LogWarning("increase max bet");
			this.detailLabel.text = this.GetLocalizedString(MAX_BET_KEY);
			this.collectLabel.text = this.GetLocalizedString(CONTINUE_KEY);
			if( this.betIncrGroup && this.betIncrLabel ) { 
				this.betIncrGroup.SetActive(true); 
				// Shows the top bet times the machine's line count. For example, a top bet of 100
				// on 20 lines shows 2000.
				this.betIncrLabel.text = (Economy.getBet(Economy.getBetCount() - 1) * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines).ToString(); 
			}
			if(this.bgCollect && this.bgContinue) 
			{
				this.bgCollect.SetActive(false);
				this.bgContinue.SetActive(true);
				// A player betting the second-highest level is moved up to the new max bet. This
				// happens only when both background objects are assigned.
				if( SlotsEngine.betLevelSelection == Economy.getBet(Economy.getBetCount() - 2) ) { MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetMaxBetLevel(); }
			}
		}
		if (Economy.incPeriodicBonus)
		{
			Debug.LogWarning("increase login bonus");
			this.detailLabel.text = this.GetLocalizedString(PERIODIC_KEY) + " " + Economy.periodicCreditBonus.ToString();
			this.collectLabel.text = this.GetLocalizedString(CONTINUE_KEY);
		}
		if (Economy.doubleXP20Spins)
		{
			Debug.LogWarning("double xp 20 spins");
			this.detailLabel.text = this.GetLocalizedString(DOUBLEXP_KEY);
			this.collectLabel.text = this.GetLocalizedString(CONTINUE_KEY);
		}
		if (Economy.doubleCredits)
		{
			Debug.LogWarning("double credits");
			this.detailLabel.text = this.GetLocalizedString(DOUBLEREWARD_KEY);
			Invoke("ShowRewardsCluster", rewardsClusterDelay);
			this.collectLabel.text = this.GetLocalizedString(COLLECT_KEY);
		}
		if (Economy.bonusGame)
		{
			Debug.LogWarning("bonus game");
			this.detailLabel.text = this.GetLocalizedString(GAME_KEY);
			this.collectLabel.text = this.GetLocalizedString(PLAY_KEY);
		}
		if (Economy.nextPurchase2X)
		{
			Debug.LogWarning("next purchase 2x");
			this.detailLabel.text = this.GetLocalizedString(DOUBLEPURCHASE_KEY);
			this.collectLabel.text = this.GetLocalizedString(CONTINUE_KEY);
		}
	}


	private void Register()
	{
		UIEventListener.Get(this.collectButton.gameObject).onClick += this.onCollectButtonClicked;
		this.hasRegistered = true;
	}

	private void Unregister() 
	{
		UIEventListener.Get(this.collectButton.gameObject).onClick -= this.onCollectButtonClicked;
		this.hasRegistered = false;
	}

	private void onCollectButtonClicked(GameObject sender) 
	{
		this.HandleClick();
	}

	private void HandleClick()
	{
		float timeFromActionToClose = 1f;
		// Disabling the button stops repeat clicks from applying the reward again before the
		// window closes.
		this.collectButton.isEnabled = false;
		
		if (Economy.incLevelCreditBonus)
		{
			this.statViewReplicator.SetStatViewActive(true, true);
			this.rewardsCluster.coinStackManager.CashOutStacks();
			PlayerScore.Instance.AddCredits(Economy.levelCreditBonus, 1.3f, false, true);

			// The credit bonus path waits 2 seconds before closing instead of 1, giving the coin
			// animation time.
			timeFromActionToClose = 2f;
		}
		if (Economy.doubleCredits)
		{
			this.statViewReplicator.SetStatViewActive(true, true);
			// Adds the current balance again, which doubles it. For example, 5000 credits becomes
			// 10000.
			decimal credits = App.Player.credits;
			this.rewardsCluster.coinStackManager.CashOutStacks();
			PlayerScore.Instance.AddCredits(credits,
				1.3f, false, true);
		}
		if (Economy.bonusGame)
		{
			// reset for bonus game
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameCreditValue = 0;
		}
		if (Economy.nextPurchase2X)
		{
			if (App.Player.PLAYER_STATS.ContainsKey("Purchase_Doubler"))
			{
				// Marks the purchase doubler by setting 1 in the stats dictionary, adding the key
				// if missing, then saves player state.
				App.Player.PLAYER_STATS["Purchase_Doubler"] = 1;
			} 
			else
			{
				App.Player.PLAYER_STATS.Add("Purchase_Doubler", 1);
			}
			App.Player.SaveState();
		}

		Invoke("CloseAnimation", timeFromActionToClose);
	}
	void ShowRewardsCluster()
	{
		RewardsClusterSetActive(true);
	}
	private void RewardsClusterSetActive(bool isActive) 
	{
		NGUITools.SetActive(this.rewardsCluster.gameObject, isActive);	
		if(isActive) 
		{
			// The cluster is initialized only when shown, after it has been activated.
			this.rewardsCluster.InitMapReward();
		}
	}

}
