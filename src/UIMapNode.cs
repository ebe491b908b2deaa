/*
 * Shows one node of a level map. SetState shows the stage object for EMPTY, CURRENT or COMPLETE.
 * For idol nodes it hides all stages and shows an idol sprite chosen from the node number. The
 * idol kind and value come from NodeNumber alone: checkCurrIdol classifies a level, getIdolBonus
 * replays every level up to this node to build the value, and getIdolDetails formats it as
 * localized text. So NodeNumber must be set before SetState or the details are read. PunchScale
 * and ToggleCenterOnChild are display effects.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UIMapNode : MonoBehaviour
{
	private int nodeNum;
	public NodeState nodeState;
	public UILabel nodeNumberLabel;
	/// <summary>
	/// Indexed by NodeState: 0 for EMPTY, 1 for CURRENT, 2 for COMPLETE.
	/// </summary>
	public GameObject[] stages = new GameObject[3];

	public float punchDelay;
	public ParticleSystem particleSystem;

	// Center on child settings
	public UICenterOnChild centerOnChild;

	// Idol sprite group
	public GameObject idolGroup;
	public UISprite idolSprite;
	public UISprite idolShadowSprite;
	public bool isIdol = false;

	// Punch settings
	private GoTweenConfig punchConfig;			
	private Vector3 punchScalar = new Vector3(1.3f, 1.3f, 1.0f);
	public float time = 0.8f;
	public bool ignoreTimeScale = true;

	public enum NodeState
	{
		EMPTY,
		CURRENT,
		COMPLETE
	}
	private enum IdolType 
	{
		RUBY_MULT,
		DECR_BONUS_TIMER,
		INCR_BONUS,
		BONUS_PURCHASE,
		NONE
	};

	public int NodeNumber 
	{
		get 
		{ 
			return this.nodeNum; 
		}
		set
		{

			// Unlike SetLabel, this setter leaves nodeNumberLabel unchanged.
			this.nodeNum = value;
		}
	}

	void Awake()
	{
		this.centerOnChild = this.GetComponent<UICenterOnChild>();
	}

	void OnDestroy()
	{
		Go.killAllTweensWithTarget(this.transform);
	}

	public void SetState(NodeState state)
	{
		nodeState = state;
		ChangeStages(nodeState);
	}
	public void SetLabel(int num)
	{
		nodeNum = num;
		nodeNumberLabel.text = nodeNum.ToString();
	}
	public void PlayParticles()
	{
		particleSystem.Play();
	}
	public void PunchScale()
	{
		if(this.punchConfig == null)
		{
			// Built on the first punch and reused afterwards. The elastic punch ease oscillates
			// the scale toward 1.3 on x and y over time seconds.
			this.punchConfig = new GoTweenConfig().scale(this.punchScalar, false).setEaseType(GoEaseType.ElasticPunch).onComplete(punchComplete => this.PunchScaleComplete());
		}

		Go.to(this.transform, time, this.punchConfig);
	}
	/// <summary>
	/// Has to be run with StartCoroutine: it turns centering on for delay seconds, then off again.
	/// </summary>
	public IEnumerator ToggleCenterOnChild(float delay)
	{
		this.centerOnChild.enabled = true;
		yield return new WaitForSeconds(delay);
		this.centerOnChild.enabled = false;
	}

	void PunchScaleComplete()
	{

	}

	void ChangeStages(NodeState state)
	{
		if(!isIdol)
		{
			// Only the stage matching the state stays active. A state with no stage entry leaves
			// all of them hidden.
			GameObject curr = GetNodeFromState(state);
			for(int i = 0; i < stages.Length; i++)
			{
				if(curr == stages[i])
				{
					NGUITools.SetActive(stages[i], true);
				}
				else
				{
					NGUITools.SetActive(stages[i], false);
				}
			}
			if (idolGroup) { NGUITools.SetActive (idolGroup, false); }
		}
		else
		{
			for(int i = 0; i < stages.Length; i++)
			{
				NGUITools.SetActive(stages[i], false);
			}
			// The idol group is shown only when both idolGroup and idolSprite are assigned.
			if( idolGroup && idolSprite ) {
				setIdolSprite(idolSprite);
				setIdolSprite(idolShadowSprite);
				NGUITools.SetActive(idolGroup, true);
			}
		}
	}
	private GameObject GetNodeFromState(NodeState state)
	{
		GameObject toReturn = null;
		switch(state)
		{
		case NodeState.EMPTY:
			toReturn = stages[0];
			break;
		case NodeState.CURRENT:
			toReturn = stages[1];
			break;
		case NodeState.COMPLETE:
			toReturn = stages[2];
			break;
		}
		return toReturn;
	}
	
	private IdolType checkCurrIdol(int levelNum) 
	{
		bool isRubyMult = false;
		bool isDecrBonusTimer = false;
		bool isIncrBonus = false;
		bool isBonusPurchase = false;
		// Only multiples of 10 carry an idol. The listed levels pick the timer, multiplier or
		// purchase idols, any other multiple of 10 is a ruby multiplier, and for example 15 gives
		// NONE.
		if (levelNum % 10 == 0) 
		{
			switch (levelNum) 
			{
			case 30:
			case 150:
			case 300:
			case 450:
			case 600:
			case 750:
			case 900:
				isDecrBonusTimer = true;
				break;
			case 70:
			case 200:
			case 350:
			case 500:
			case 650:
			case 800:
			case 950:
				isIncrBonus = true;
				break;
			case 100:
			case 250:
			case 400:
			case 550:
			case 700:
			case 850:
			case 1000:
				isBonusPurchase = true;
				break;
			default:
				isRubyMult = true;
				break;
			}
			if (isDecrBonusTimer) 
			{
				return IdolType.DECR_BONUS_TIMER;
			}
			if (isIncrBonus) 
			{
				return IdolType.INCR_BONUS;
			}
			if (isBonusPurchase) 
			{
				return IdolType.BONUS_PURCHASE;
			}
			else 
			{
				return IdolType.RUBY_MULT;
			}
		}
		return IdolType.NONE;
	}

	/// <summary>
	/// Replays levels 1 to NodeNumber, updating all four counters as their idols pass, then returns
	/// the counter for this node's own type, or 0 for NONE.
	/// </summary>
	private decimal getIdolBonus() 
	{
		int levelNum = 0;
		// Starts at 14400, which getIdolDetails shows as seconds: 04:00:00.
		decimal incrBonus = 1.44M * 10000;
		decimal incrBonusLimit = 1M;
		decimal bonusPurchase = 0M;
		decimal ruby = 1.0M;
		while (levelNum < this.NodeNumber) 
		{
			levelNum += 1; 
			switch (this.checkCurrIdol(levelNum))
			{
			case IdolType.DECR_BONUS_TIMER:
				// The cut depends on the current value. Levels 30, 150, 300, 450, 600, 750 and 900
				// bring 14400 to 12600, 12000, 11400, 10200, 9600, 9300 and 9000, so node 30 shows
				// 03:30:00.
				if (incrBonus > 12600M) 
				{
					incrBonus -= 1800M;
				}
				else if (incrBonus > 11400M) 
				{
					incrBonus -= 600M;
				}
				else if (incrBonus > 10200M) 
				{
					incrBonus -= 1200M;
				}	
				else if (incrBonus > 9600M) 
				{
					incrBonus -= 600M;
				}	
				else 
				{
					incrBonus -= 300M;
				}			
				break;
			case IdolType.INCR_BONUS:
				// Grows by 0.5 below 4, then by 1. Levels 70 to 800 reach 1.5, 2.0, 2.5, 3.0, 3.5
				// and 4.0, and level 950 gives 5.0.
				if (incrBonusLimit < 4M) 
				{
					incrBonusLimit += 0.5M;
				}
				else 
				{
					incrBonusLimit += 1M;
				}
				break;
			case IdolType.BONUS_PURCHASE:
				// The first purchase idol sets 0.1 and each later one adds 0.05. Level 250 gives
				// 0.15, shown as +15%.
				if (bonusPurchase < 0.1M) 
				{
					bonusPurchase = 0.1M;
				}
				else 
				{
					bonusPurchase += 0.05M;
				}			
				break;
			case IdolType.RUBY_MULT:
				// Counts ruby idols reached from a base of 1. Node 10 gives 2x, node 20 gives 3x,
				// and node 40 gives 4x because 30 is a timer idol.
				ruby += 1;
				break;
			}
		}
		switch (this.checkCurrIdol(this.NodeNumber)) 
		{
		case IdolType.DECR_BONUS_TIMER:
			return incrBonus;
		case IdolType.INCR_BONUS:
			return incrBonusLimit;
		case IdolType.BONUS_PURCHASE:
			return bonusPurchase;
		case IdolType.RUBY_MULT:
			return ruby;
		}
		return 0M;
	}

	public void setIdolSprite(UISprite idolSpriteToSet) 
	{	
		switch (this.checkCurrIdol(this.NodeNumber))
		{
		case IdolType.DECR_BONUS_TIMER:
			idolSpriteToSet.spriteName = "idol_bonus_timer_decr";
			break;
		case IdolType.INCR_BONUS:
			idolSpriteToSet.spriteName = "idol_bonus_incr";
			break;
		case IdolType.BONUS_PURCHASE:
			idolSpriteToSet.spriteName = "idol_purchase_bonus";
			break;
		case IdolType.RUBY_MULT:
			int num = this.NodeNumber;
			// Reduces the number to its leading digit to choose among four sprites. Node 10 has
			// leading digit 1, giving idol_ruby_mult_2, and node 40 gives idol_ruby_mult_1.
			while ( num >= 10 ) 
			{
				num /= 10;
			}
			idolSpriteToSet.spriteName = "idol_ruby_mult_" + ((num % 4) + 1);
			break;
		}
		idolSpriteToSet.MakePixelPerfect();
	}

	public string getIdolDetails() 
	{
		switch (this.checkCurrIdol(this.NodeNumber))
		{
		case IdolType.DECR_BONUS_TIMER:
			double bonusTimer = (double)this.getIdolBonus();
			// Only the Hours component is shown, which is enough because the timer values here
			// stay under a day.
			return Localization.Localize("idol_decr_bonus_timer") + ": " + 
			TimeSpan.FromSeconds(bonusTimer).Hours.ToString("D2") + ":" + 
			TimeSpan.FromSeconds(bonusTimer).Minutes.ToString("D2") + ":" + 
			TimeSpan.FromSeconds(bonusTimer).Seconds.ToString("D2");		
		case IdolType.INCR_BONUS:
			return Localization.Localize("jackpot_multiplier","Jackpot Multiplier") + ": " + this.getIdolBonus().ToString() + "x";
		case IdolType.BONUS_PURCHASE:
			// The fraction becomes a whole percentage, dropping any remainder.
			return Localization.Localize("idol_bonus_purchase") + ": +" + decimal.Truncate(this.getIdolBonus() * 100M) + "%";
		case IdolType.RUBY_MULT:
			return Localization.Localize("idol_ruby_mult") + ": " + this.getIdolBonus().ToString() + "x";
		}
		return string.Empty;
	}
}
