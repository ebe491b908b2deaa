/*
 * Shows a player's VIP spending progress: threshold and bonus-percent labels, a progress bar
 * animated from zero with a Go tween, and a running dollar and bonus readout. OnEnable first calls
 * Init, which fills the labels and marks the card ready only when both label arrays are non-empty.
 * Once ready, OnEnable reads the VIP level, rewrites the first two threshold and bonus entries for
 * the small layout, and starts the tween. Each tween update calls UpdateTotalSpent, which sets
 * both bars, the dollar label, the bar colour and the bonus label from one 0 to 1 value.
 */
using System;
using UnityEngine;

public class UIPlayerCard : MonoBehaviour
{
    public bool ignoreTimeScale;    // If true, the Slider animation will not be affected by the Time Scale

    public float sliderTime = 3.0f;

    public GoEaseType easeType = GoEaseType.ExpoInOut;

    public UISlider progressBar;

    public UISlider progressBar2;

    /// <summary>
    /// Value that can be AniamtedE through the animation track
    /// </summary>
    public float sliderAnimValue { get; set; }

	public UILabel totalSpentLabel;

    public UILabel currentBonus;

	/// <summary>
	/// The default tables have eleven steps, 0 to 1000 dollars in hundreds, so each tenth of the
	/// bar matches one bonus entry.
	/// </summary>
	public int[] bonusPercents = new int[] { 0,10, 20, 30, 40, 75, 100, 125, 150, 175,200 };

	public int[] totalAmounts = new int[] { 0, 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };

    public UILabel xAwayLabel;

	private int dollarsSpent = 0;

	public UISprite barForegroundSprite;

    public Transform background;

    public Color[] tierColors;

    public UILabel[] amountLabels;

    public UILabel[] percentLabels;

    private bool isReady = false;

    public bool isSmall = false;

    void OnEnable()
    {
        if (isReady)
        {
            dollarsSpent = (int)Math.Round(App.Player.TotalPurchase);

            int vipId = DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2);
            int vipLevelCount = VipHandler.GetVIPConfiguration(2).Count;
            
            // For the small card, index 0 of both tables takes the previous VIP level's value (0
            // at the first level, capped at the achievable maximum) and index 1 the current
            // level's, switching to a maximum from VipHandler once vipId reaches the level count.
            if (isSmall)
            {
                totalAmounts[0] = (vipId - 1) >= 0 ? DefaultHandler<VipHandler>.Instance.GetRequiredPointsByIndex(vipId - 1, 2) : 0;
                if (totalAmounts[0] > DefaultHandler<VipHandler>.Instance.GetMaxAmountAchievable())
                {
                    totalAmounts[0] = DefaultHandler<VipHandler>.Instance.GetMaxAmountAchievable();
                }

                totalAmounts[1] = vipId < vipLevelCount ? DefaultHandler<VipHandler>.Instance.GetRequiredPointsByIndex(vipId, 2) : DefaultHandler<VipHandler>.Instance.GetMaxRequiredPoints(2);

                bonusPercents[0] = (vipId - 1) >= 0 ? DefaultHandler<VipHandler>.Instance.GetVIPPurchasePercentByIndex(vipId - 1) : 0;
                if (bonusPercents[0] > DefaultHandler<VipHandler>.Instance.GetMaxBonusAchievable())
                {
                    bonusPercents[0] = DefaultHandler<VipHandler>.Instance.GetMaxBonusAchievable();
                }

                bonusPercents[1] = vipId < vipLevelCount ? DefaultHandler<VipHandler>.Instance.GetVIPPurchasePercentByIndex(vipId) : DefaultHandler<VipHandler>.Instance.GetMaxRequiredPoints(2);
            }

            UpdateLabels(amountLabels, totalAmounts,false);
            UpdateLabels(percentLabels, bonusPercents,true);

            // The bar is measured from the previous level's required points, or 0 at the first
            // level.
            TweenSlider(dollarsSpent, (vipId - 1) >= 0 ? DefaultHandler<VipHandler>.Instance.GetRequiredPointsByIndex(vipId - 1, 2) : 0);
        }
        else
        {
            // If Init marks the card ready, OnEnable runs once more along the ready path;
            // otherwise this enable does nothing and the next one retries.
            Init();
            if (isReady)
            {
                OnEnable();
            }
        }
    }

    private void OnDisable()
    {
        Go.killAllTweensWithTarget(this.gameObject);
        ResetSlider();
    }

    void Init()
    {
        isReady = true;
        SetTotalSpent = (int)App.Player.TotalPurchase;
        if (amountLabels.Length <= 0 || percentLabels.Length <= 0)
        {
            isReady = false;
            return;
        }
        UpdateLabels(amountLabels, totalAmounts,false);
        UpdateLabels(percentLabels, bonusPercents,true);
    }


    public int SetTotalSpent
    {
        get { return dollarsSpent; }
        set
        {
            dollarsSpent = value;
        }
    }

    public void SetBonusValues(int[] values) 
    {
		// The card keeps the passed array itself, so the small-card branch of OnEnable writes into
		// the caller's array.
		bonusPercents = values;
        UpdateLabels(percentLabels, bonusPercents,true);
    }

	public void SetSpendValues(int[] values)
	{
		totalAmounts = values;
        UpdateLabels(amountLabels, totalAmounts,false);

    }

    public void SetMessage(string msg)
    {
        if (xAwayLabel != null)
        {
            xAwayLabel.text = msg;
        }
    }

	public void ResetSlider()
	{
        if (progressBar2 != null)
        {
            // Both bars reset to the same 0.01 floor that UpdateTotalSpent keeps.
            progressBar2.sliderValue = 0.01f;
        }
		progressBar.sliderValue = 0.01f;

	}

    void UpdateLabels(UILabel[] labels, int[] values, bool isPercent)
    {
        for (int i = 0; i < labels.Length; i++)
        {
            // A null label ends the whole loop, leaving later labels untouched.
            if(null == labels[i])
            {
                return;
            }

            if (i < values.Length)
            {
                labels[i].gameObject.SetActive(true);
                // Percent values show as "10%", amounts as "$100"; labels without a matching value
                // are hidden.
                labels[i].text = isPercent ?  values[i].ToString() + "%" :  "$" + values[i].ToString() ;
            } 
            else
            {
                labels[i].gameObject.SetActive(false);
            }
        }
    }

    void TweenSlider(float totalSpent, int previousOne)
	{
        float sliderFinalValue;
        if (totalSpent < 1000)
        {
            // For the small card, spending above the previous threshold is taken over a fixed 100,
            // so 250 spent over a 200 threshold gives 0.5; otherwise it is spending over the last
            // table amount, so 400 of 1000 gives 0.4. From 1000 up, both layouts use the
            // last-amount ratio, so 1500 gives 1.5.
            sliderFinalValue = isSmall ? (float)(totalSpent - previousOne) / 100.0f : totalSpent / totalAmounts[totalAmounts.Length - 1];
        }
        else
        {
            sliderFinalValue = dollarsSpent / (float)totalAmounts[totalAmounts.Length - 1];
        }
        sliderAnimValue = 0;
        // The tween reaches sliderAnimValue through its name string, so renaming the property
        // breaks the animation; each update feeds the current value to UpdateTotalSpent.
        var tween = new GoTweenConfig().floatProp("sliderAnimValue", sliderFinalValue).setEaseType(easeType).onUpdate((sliderUpdate) =>
        {
            UpdateTotalSpent(sliderAnimValue);
        });

        Go.to(this, sliderTime, tween);
	}


    int GetIndexFromSliderValue(float val)
    {
        // Each tenth of the bar is one bonus step, capped at the last entry: 0.47 gives index 4,
        // which is 40 in the default table.
        return Mathf.Min(Mathf.FloorToInt(val * 10.0f), bonusPercents.Length - 1);
    }
	void UpdateTotalSpent(float val)
	{
		progressBar.sliderValue = Mathf.Max(val, 0.01f);

        float x10 = (val * 10.0f);
        // The second bar moves in whole tenths: 0.47 shows as 0.4.
        float lessX10 = Mathf.Floor(x10) / 10.0f;
        if (progressBar2 != null)
        {
            progressBar2.sliderValue = Mathf.Max(lessX10,0.01f);
        }


        float currentDollars;
        if (isSmall)
        {
            if (dollarsSpent < 1000)
            {
                // Small card below 1000: the previous threshold plus up to 100, so threshold 200
                // at 0.5 shows $250.
                currentDollars = totalAmounts[0] + (100.0f * val);
            }
            else
            {
                currentDollars = totalAmounts[1] * val;
            }
        }
        else
        {
            currentDollars = totalAmounts[totalAmounts.Length - 1] * val;
        }

		int actDolars = Mathf.FloorToInt(currentDollars);
        if (null != totalSpentLabel)
        {
			totalSpentLabel.text = "$"+actDolars.ToString();
        }

        if (null != barForegroundSprite)
        {
            // tierColors needs six entries because ReflectColorFromValue can return 0 to 5.
            barForegroundSprite.color = tierColors[ReflectColorFromValue(val)];
        }

        if(currentBonus != null)
        {
            currentBonus.text = bonusPercents[GetIndexFromSliderValue(val)].ToString()+"%";
        }

        MatchForegroud();
	}

    void MatchForegroud()
    {
        if (null != background)
        {
            // Keeps the background's scale in step with the progress bar's foreground.
            background.localScale = progressBar.foreground.localScale;
        }
    }
    void UpdateBarColor(Color c)
    {
		barForegroundSprite.color = c;
    }

    private int ReflectColorFromValue(float val)
    {
        int returnValue = 0;
        // Tiers by bar value: below 0.1 is 0, then 0.1, 0.3, 0.5, 0.7 and 0.9 start tiers 1 to 5;
        // negative values also give 0.
        if (val >= 0.9f)
        {
            returnValue = 5;
            return returnValue;
        }
        else if (val >= 0.7f)
        {
            returnValue = 4;
            return returnValue;
        }
        else if (val >= 0.5f)
        {
            returnValue = 3;
            return returnValue;
        }
        else if (val >= 0.3f)
        {
            returnValue = 2;
            return returnValue;
        }
        else if (val >= 0.1f)
        {
            returnValue = 1;
            return returnValue;
        }
        else if (val >= 0.0f)
        {
            returnValue = 0;
            return returnValue;
        }
        return returnValue;
        
    }

}
