/*
 * Fills the level-up reward window. Init computes the reward, which is doubled while the double
 * level-up special is active. It then switches each optional group that exists (avalanche, max
 * bet, ruby worth, bonus collect) on or off from Economy flags. Activating avalanche, max bet or
 * ruby worth clears showCoinStacks, so the coin stack animation is scheduled only when none of
 * those groups shows. InitMapReward always schedules the stack.
 */
using UnityEngine;

public class LevelUpRewardCluster : MonoBehaviour
{
	public GeneralCoinStackManager coinStackManager;
    public CountUpLabel rewardCountUpLabel;
    public UILabel freeCurrencyLabel;

	public GameObject avalancheGroup;
	public CountUpLabel avalancheRewardLabel;

	public GameObject maxBetGroup;
	public CountUpLabel maxBetRewardLabel;

	public GameObject rubyGroup;
	public CountUpLabel rubyWorthLabel;
	public UILabel rubyPreviousWorthLabel;

	public GameObject bonusCollectGroup;
	public CountUpLabel bounsCollectRewardLabel;

    public GameObject regularCoinGroup;
    private bool showRegularCoinGroup = false;

	[HideInInspector]
    public decimal currentReward;
	public float coinstackDelay = 0.5f;
    private string previousRubyWorth = "30";

    public bool IsShowingCoinStacks
    {
        get
        {
            // False when a shown group has cleared showCoinStacks or when no coinStackManager is
            // assigned.
            return showCoinStacks && coinStackManager != null;
        }
    }
    private bool showCoinStacks = true;

	public void Init()
	{
        // Example: a levelCreditBonus of 500 with the special active gives a reward of 1000.
        int multiplier = SpecialsManager.IsActive(SpecialsManager.double_levelup_reward) ? 2 : 1;
        currentReward = Economy.levelCreditBonus * multiplier;
        // Reset before the SetActive calls below, which may clear it again for this run.
        showCoinStacks = true;
		
        this.freeCurrencyLabel.text = "Free " + App.Configuration.storeConfig.CurrencyTheme.MainCurrencyPrettyName + "!";

        // When regularCoinGroup and avalancheGroup both exist, SetActiveRegularCoinGroup sets the label
        // instead, and only if avalanche is not shown.
        if (regularCoinGroup == null || avalancheGroup == null)
        {
            this.rewardCountUpLabel.SetText(currentReward, 0);
        }

		if(avalancheGroup != null)
		{
			SetActiveAvalanche(Economy.incLevelCreditAvalanche);
		}

		if(maxBetGroup != null)
		{
			SetActiveMaxBet(Economy.incMaxBet && Economy.mustDisplayMaxBetIncrease);
		}

		if(rubyGroup != null)
		{
			SetActiveRubyWorth(Economy.incRubyPerSymbol);
		}

		if(bonusCollectGroup != null)
		{
			SetActiveBonusCollect(Economy.incPeriodicBonus);
		}

		if(showCoinStacks)
		{
			// Cancels an earlier pending PlayCoinStack, so repeated calls queue only one.
			CancelInvoke();
			Invoke("PlayCoinStack", coinstackDelay);
		}
	}

	public void InitMapReward()
	{
		CancelInvoke();
		Invoke("PlayCoinStack", coinstackDelay);

        // When Economy.doubleCredits is set, the reward shown is the player's credit balance
        // truncated to int. Otherwise it is the level bonus.
        currentReward = Economy.doubleCredits ? (int)App.Player.credits : Economy.levelCreditBonus;
		this.rewardCountUpLabel.SetText(currentReward, 0);
	}

	private void PlayCoinStack()
	{
		// Returns with a warning when no manager is assigned, which can happen after the delayed
		// Invoke fires.
		if (coinStackManager == null)
		{
			Debug.LogWarning("LevelUpRewardCluster.InitMapReward():PlayCoinStack()::coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks");
			return;
		}

		NGUITools.SetActive(coinStackManager.gameObject, true);
		coinStackManager.PlayDefaultStackAnimation();
	}

	public void SetActiveCoinStackManager(bool isActive)
	{
		if (coinStackManager == null)
		{
			Debug.LogWarning("coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks");
			return;
		}
		NGUITools.SetActive(coinStackManager.gameObject, isActive);
	}

	public void CashOutStacks()
	{
		if (coinStackManager == null)
		{
			Debug.LogWarning("coinStackManager is null. Please check if this is intentional as not all levelup windows have coinstacks.");
			return;
		}

		coinStackManager.CashOutStacks();
	}

    private void SetActiveRegularCoinGroup(bool isActive)
    {
        if (regularCoinGroup == null)
        {
            return;
        }

        NGUITools.SetActive(regularCoinGroup, isActive);
        if (isActive)
		{
            this.rewardCountUpLabel.SetText(currentReward, 0);
		}
    }

	private void SetActiveAvalanche(bool isActive)
	{
        // The regular coin group is the inverse of avalanche: it is shown with the reward when
        // avalanche is off and hidden when avalanche is on.
        SetActiveRegularCoinGroup(!isActive);

		NGUITools.SetActive(avalancheGroup, isActive);
		if(isActive)
		{
			showCoinStacks = false;
			this.avalancheRewardLabel.SetText(currentReward, 0);
		}
	}

	private void SetActiveMaxBet(bool isActive)
	{
		NGUITools.SetActive(maxBetGroup, isActive);
		if(isActive)
		{
			showCoinStacks = false;
			// Shows the bet at the last index of the bet list multiplied by the machine's current
			// line selection.
			this.maxBetRewardLabel.SetText(Economy.getBet(Economy.getBetCount() -1)
				* MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection );
		}
	}

	private void SetActiveRubyWorth(bool isActive)
	{
		NGUITools.SetActive(rubyGroup, isActive);
		if(isActive)
		{
			showCoinStacks = false;
			this.rubyWorthLabel.SetText(Economy.maxRubyPerSymbol);
			this.rubyPreviousWorthLabel.text = Economy.lastMaxRubyPerSymbol.ToString(Game.numberFormatInt);
		}
	}

	private void SetActiveBonusCollect(bool isActive)
	{
		NGUITools.SetActive(bonusCollectGroup, isActive);
		if(isActive)
		{
			// Unlike the other groups, this one leaves showCoinStacks untouched, so coin stacks
			// can still play alongside it.
			this.bounsCollectRewardLabel.SetText(Economy.periodicCreditBonus);
		}
	}
}
