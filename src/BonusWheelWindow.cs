/*
 * Runs a bonus prize wheel popup. It adds each spin's prize to a static total, saves that total in
 * PlayerPrefs, and hands the player off to a collect popup. OnEnable picks one of three views: the
 * store, an immediate handoff to the collect popup, or the main wheel. Start builds the wedges and
 * turns the wheel to a random wedge near the jackpot. Spin plays a three-stage tween chain. When
 * stage two finishes, DetermineWin adds the result to the total and saves it, and stage three ends
 * in OnSpinComplete, which clears isSpinning. A jackpot win also plays a fly-in, count-up and
 * punch sequence, and HandleBonusCollected resets the saved total after collection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Oraculum;

public class BonusWheelWindow : ConnectionlessPopupSingleton<BonusWheelWindow>
{
	public UIRadialGrid grid;
	public GameObject wedge;
	public GoEaseType spinStage1Type;
	public GoEaseType spinStage2Type = GoEaseType.CubicInOut;
	public GoEaseType spinStage3Type = GoEaseType.Punch;
	public GameObject spinButton;
	public UILabel numSpinsLabel;
	public UILabel timeLabel;
	public CountUpFormatLabel totalCounter;
	public GameObject continueButton;
	public LightEffects lightEffects;
	/// <summary>
	/// Number of wedges created and laid out on the grid. PrepareWheel reads Economy.bonusWheel and
	/// BWW for indices 0 to count-1, so both need at least this many entries.
	/// </summary>
	public int count = 20;
	/// <summary>
	/// Full turns added in spin stage two; with 2 the stage targets 720 degrees plus the result
	/// wedge's angle.
	/// </summary>
	public int rotations = 2;
	/// <summary>
	/// Relative rotation applied in stage one before the main spin; the default -36 turns the wheel
	/// back by 36 degrees.
	/// </summary>
	public float startForce = -36;
	public float stage1Duration = 3f;
	/// <summary>
	/// Relative rotation for the punch-eased stage three. OnSpinComplete then snaps the wheel to
	/// the exact result angle.
	/// </summary>
	public float stopForce = 36;
	public float stage3Duration = 3f;
	public GameObject wheelGroup;
	public GameObject storeGroup;
	public UILabel[] storeLabels;
	public GameObject winGroup;
	public GameObject addJackpotGroup;
	public GameObject wedgeHighlight;
	public Color idleSpinColor = Color.green;
	public Color activeSpinColor = Color.white;
	public UISprite spinButtonSprite;
	public ParticleSystem coinLauncher;
	public AudioClip coinLauncherSound;
	public GameObject buyButton;

	/// <summary>
	/// Wedge components in grid order. An index here matches the same index in Economy.bonusWheel
	/// and Economy.bonusWheelResultIndex.
	/// </summary>
	public List<WheelWedgeData> BWW = new List<WheelWedgeData>();
	public float stage2Duration = 10f;
	private GoTweenChain tweenChain;
	/// <summary>
	/// Set in Spin and cleared in OnSpinComplete. While true, Spin returns at once and
	/// SetActiveAddJackpotButton keeps the jackpot button hidden.
	/// </summary>
	private bool isSpinning;
	public bool IsSpinning {get{return isSpinning;}}

	public BonusWheelTallyCloseAnimation tallyCloseAnimation;

	public AudioClip wheelSpinSound;
	public AudioClip wheelStopSound;
	public AudioClip wheelWinSound;
	private AudioSource wheelSpinLooping;
	public GameObject jackpotGroup;
	public UILabel jackpotLabel;
	public GameObject jackpotButton;
	/// <summary>
	/// Set in SetJackpot from wedgeGrades[0]. DetermineWin treats any result equal to this value as
	/// a jackpot.
	/// </summary>
	public int dailyJackpotTotal;
	public GameObject doubleJackpotGroup;

	private bool jackpotClaimed = false;
	public LightEffects jplightEffects;

	public UILabel coinLabel;

	// current base currency value
	private decimal currentValue;

	// current sound in the count up loop
	private AudioSource countUpSound;
	public float countDuration = 5.0f;

	public TweenPosition jackpotTweenPos;
	public float finalResultsDuration = 1.5f;
	[SerializeField] UITweener[] windowCloseTweens;
	
	[SerializeField] UITweener WheelGroupTween;
	[SerializeField] UITweener StoreGroupTween;
	[SerializeField] UITweener JackpotGroupTween;

	/// <summary>
	/// The setter refreshes the coin label. CountUp writes the field directly and calls
	/// UpdateCoinLabel itself.
	/// </summary>
	public decimal CurrentValue
	{
		get { return currentValue; }
		set 
		{ 
			currentValue = value; 
			UpdateCoinLabel (currentValue);			
		}
	}
	
	/// <summary>
	/// Static, so the running prize survives the window being disabled and can be read through
	/// GetTotalWheelWinnings. Only OnEnable (from the cache), DetermineWin and HandleBonusCollected
	/// change it.
	/// </summary>
	private static decimal total;
	
	/// <summary>
	/// Returns the prize total saved by DetermineWin, or 0 when none was saved. ToString saves it
	/// with the current culture; Player.ParseSavedDecimal reads it, after a change of culture too.
	/// </summary>
	private decimal GetCachedPrize()
	{
		if (PlayerPrefs.HasKey("BonusWheelPrizeCache"))
		{
			return Player.ParseSavedDecimal("BonusWheelPrizeCache");
		}
		else
		{
			return 0;
		}
	}
	
	private void OnEnable()
	{
		// Without a manager the window turns itself off before Register, so no listeners are
		// attached for OnDisable to remove.
		if (BonusWheelManager.Instance == null)
		{
			Debug.LogError ("SOMETHING BAD HAS HAPPENED AND BONUS WHEEL IS TRYING TO SHOW WITH NO MANAGER.");
			NGUITools.SetActive(gameObject, false);
			return;
		}

		Register();

		// openStoreFirst is a one-shot request: clearing it here makes the next enable show the
		// wheel instead.
		if (BonusWheelManager.Instance.openStoreFirst)
		{
			BonusWheelManager.Instance.openStoreFirst = false;
			
			total = GetCachedPrize();
			totalCounter.targetValue = total;
			SetActiveStoreGroup(true);
			SetActiveWheelGroup(false);
		}
		else
		{
			// With no spins left, a saved prize or an available collection sends the player
			// straight to the collect popup. The early return skips all the button and light setup
			// below.
			if (BonusWheelManager.NumberOfSpinsStatic <= 0)
			{
				if (GetCachedPrize() > 0 || BonusCollect.CanCollect())
				{
					total = GetCachedPrize();
	
					// Immediately show the multiplier amount we already won.
					InitBonusCollectWindow();

					// We will let bonus wheel know when they complete multipliers
					NGUITools.SetActive(gameObject, false);
					return;
				}
			}
			
			// We are not ready to cash this in so just show the bonus wheel.
		   total = GetCachedPrize();
			totalCounter.targetValue = total;
			
			ShowMainWheelScreen(null);
		}
		
		// The continue button always shows when no spins remain. With spins left, it shows only
		// when no free spin is available.
		if (BonusWheelManager.NumberOfSpinsStatic <= 0)
        {
            NGUITools.SetActive(continueButton, true);
        }
        else
        {
            NGUITools.SetActive(continueButton, !BonusWheelManager.Instance.FreeSpinAvailable);
        }
        
		UpdateUI(null);
		lightEffects.ChangeState(BaseLightEffects.STATE.IDLE);
		SetActiveWinGroup(false);
		SetActiveBuyButton(true);
		SetActiveAddJackpotGroup(false);
		SetActiveAddJackpotButton(true);
		SetUpStoreLabels ();
	}
	
	/// <summary>
	/// Start runs once, after the first OnEnable, so the wedges and the jackpot label are set up
	/// only once per object.
	/// </summary>
	private void Start()
	{
		SetJackpot();
		PrepareWheel();
	}

	private void Update()
	{
		UpdateSpinTimeLabel();
		// Keeps the win overlay turned with the wheel while it is visible.
		if (winGroup.activeSelf)
		{
			winGroup.transform.localRotation = grid.transform.localRotation;
		}
	}
	
	private void LateUpdate()
	{
	}
	
	private void OnDisable()
	{
		BonusWheelManager.OpenedWheelVoluntarily = false;
		Unregister();
		lightEffects.ForceStopAllAnimations();
	}
	
	private void PopulateList()
	{
		// Wedges are created only when the list size differs from count, so repeated calls reuse
		// the existing children.
		if (BWW.Count != count)
		{
			for (int i = 0; i<count; i++) 
			{
				WheelWedgeData w = NGUITools.AddChild(grid.gameObject, wedge).GetComponent<WheelWedgeData>();
				BWW.Add(w);
			}
		}
		
		grid.Reposition();
	}

	public void PrepareWheel()
	{
		PopulateList();
		int jpWedgeIndex = 0;
		for (int i = 0; i < count; i++)
		{
			// Each wedge's look and value come from the grade matching its value in
			// Economy.bonusWheel. If several wedges are graded Jackpot, the last one sets
			// jpWedgeIndex.
			int index = BonusWheelManager.Instance.GetGradeIndexFromValue (Economy.bonusWheel[i]);
			if (BonusWheelManager.Instance.wedgeGrades[index].uniqueName == "Jackpot")
			{
				jpWedgeIndex = i;
			}
			// Wheel rotation that brings this wedge to the pointer. A wedge at z = 300 gives 90 -
			// 300 = -210, wrapped to 150; a wedge at z = 90 gives 0. Values between -1 and 0 are
			// left as they are.
			float angle = 90f - BWW[i].transform.localRotation.eulerAngles.z;
			if(angle <= -1f)
			{
				angle += 360;
			}
			BWW[i].SetWedge ( BonusWheelManager.Instance.wedgeGrades[index].value, 
			                  BonusWheelManager.Instance.wedgeGrades[index].uniqueName, 
			                  BonusWheelManager.Instance.wedgeGrades[index].textColor, 
			                  BonusWheelManager.Instance.wedgeGrades[index].effectColor, 
			                  BonusWheelManager.Instance.wedgeGrades[index].wedgeColor, 
			                  BonusWheelManager.Instance.wedgeGrades[index].frameColor, 
			                  angle, 
			                  BWW[i].transform.localRotation.eulerAngles.z, 
			                  "{0:#,##0}" );
		}
		
		// Picks a start wedge within 3 of the jackpot. Random.Next excludes its upper bound, hence
		// the +1. With 20 wedges and the jackpot at 18, the range is 15..21, and a pick of 21
		// wraps by modulo to wedge 1.
		int lowerRange = jpWedgeIndex - 3;
		int upperRange = jpWedgeIndex + 3;
		int index2 = new System.Random ().Next (lowerRange, upperRange + 1);
		if(index2 >=0)
		{
			int newIndex = index2 % count;
			grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, BWW[newIndex].angle));
		}
		else
		{
			// Wraps a negative pick to the end of the list, e.g. 20 wedges, jackpot at 1, pick -2
			// gives 20 - 2 = 18.
			int newIndex = count + index2;
			grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, BWW[newIndex].angle));
		}
	}

	/// <summary>
	/// Called from OnEnable after the manager check. Unregister, called from OnDisable, removes the
	/// same three handlers.
	/// </summary>
	private void Register()
	{	
		UIEventListener.Get(spinButton).onClick += SpinButtonClick;
		
		gameObject.AddEventListener("BonusWheelUpdateUI", BonusWheelManager.Instance.gameObject, UpdateUI);
		gameObject.AddEventListener("ReturnToMainWheelScreen", BonusWheelManager.Instance.gameObject, ShowMainWheelScreen);
	}
	
	private void Unregister()
	{
		UIEventListener.Get(spinButton).onClick -= SpinButtonClick;
		
		// The manager check lets OnDisable run cleanly even when the manager object no longer
		// exists.
		if (BonusWheelManager.Instance != null)
		{
			gameObject.RemoveEventListener("BonusWheelUpdateUI", BonusWheelManager.Instance.gameObject, UpdateUI);
			gameObject.RemoveEventListener("ReturnToMainWheelScreen", BonusWheelManager.Instance.gameObject, ShowMainWheelScreen);
		}
	}
	
	private void SpinButtonClick(GameObject sender)
	{
		Spin();
	}
	
	/// <summary>
	/// Raised by the manager's BonusWheelUpdateUI event, and called directly at the end of OnEnable
	/// with null.
	/// </summary>
	private void UpdateUI(IEventObject ieObject)
	{
		SetActiveAddJackpotButton(!BonusWheelManager.Instance.HasPurchasedJackpotWedge);
		
		UpdateSpinCountLabel(BonusWheelManager.Instance.NumberOfSpins);
	}
	
	private void ShowMainWheelScreen(IEventObject ieObject)
	{
		SetActiveAddJackpotGroup(false);
		SetActiveStoreGroup(false);
		SetActiveWheelGroup(true);
		WheelGroupTween.Play(false);
		StoreGroupTween.Reset();
		JackpotGroupTween.Reset();
	}

	/// <summary>
	/// Called every frame from Update, so the free-spin countdown text always follows the manager's
	/// timer.
	/// </summary>
	private void UpdateSpinTimeLabel()
	{
		timeLabel.text = Localization.Localize("next_free_spin", "", false) +  BonusWheelManager.Instance.TimerMessage;
	}
	
	private void UpdateSpinCountLabel(int num)
	{
		numSpinsLabel.text = num.ToString();
	}
	
	/// <summary>
	/// Uses the idle color only when spins remain and the wheel is at rest; every other case uses
	/// the active color.
	/// </summary>
	private void ChangeSpinButtonColor()
	{
		if (BonusWheelManager.Instance.NumberOfSpins > 0)
		{
			if (isSpinning)
			{
				spinButtonSprite.color = activeSpinColor;
			}
			else
			{
				spinButtonSprite.color = idleSpinColor;
			}
		}
		else
		{
			spinButtonSprite.color = activeSpinColor;
		}
	}

	private void SetJackpot()
	{
		// The jackpot amount is taken from grade 0. The cast to int drops any fraction.
		dailyJackpotTotal = (int)BonusWheelManager.Instance.wedgeGrades[0].value;

		jackpotLabel.text = dailyJackpotTotal.ToString("#,##0");
	}

	private void Spin()
	{
		if (isSpinning == true)
		{
			return;
		}
		
		// With no spins, a click on spin forwards an OnClick message to the buy button instead of
		// spinning.
		if (BonusWheelManager.Instance.NumberOfSpins <= 0)
		{
			buyButton.SendMessage("OnClick");
			return;
		}
		
		SetActiveWinGroup(false);
		NGUITools.SetActive(continueButton, false);
		SetActiveBuyButton(false);
		SetActiveAddJackpotButton(false);
		
		isSpinning = true;
		
		// Sets Economy.bonusWheelResultIndex and Economy.bonusWheelResult, which the tween target
		// and DetermineWin read.
		Economy.spinBonusWheel ();
		 
		float toValue = BWW[Economy.bonusWheelResultIndex].angle;
		wedgeHighlight.transform.localRotation = Quaternion.Euler(new Vector3(0f, 0f, BWW[Economy.bonusWheelResultIndex].highlightAngle));
		lightEffects.ForceStopAllAnimations();
		// The spin is deducted before the animation starts, so closing mid-spin does not refund
		// it.
		BonusWheelManager.Instance.RemoveSpins(1);

		// Disabling the collider blocks clicks until OnSpinComplete turns it back on.
		ToggleSpinCollider(false);
		
		float rotationAmount = 360f * rotations;
		tweenChain = new GoTweenChain();
		
		// Stage one is relative (true): the wheel moves startForce degrees from where it is, then
		// the lights switch to the action pattern.
		GoTweenConfig stage1CompleteConfig = new GoTweenConfig()
			.localEulerAngles(new Vector3(0f,0f, startForce), true)
			.setEaseType(spinStage1Type)
			.onComplete(delegate(AbstractGoTween chargeComplete) { lightEffects.ChangeState( BaseLightEffects.STATE.ACTION); });
		
		// Stage two is absolute (false). It ends on the result angle plus whole turns, and its
		// completion awards the prize before the stage-three wobble plays.
		GoTweenConfig stage2CompleteConfig = new GoTweenConfig()
			.localEulerAngles(new Vector3(0f,0f, (rotationAmount) + toValue), false)
			.setEaseType(spinStage2Type)
			.onComplete(delegate(AbstractGoTween spinStage2Complete) { DetermineWin(); });
		
		// Stage three is relative with punch easing. Its completion snaps the wheel to toValue so
		// any leftover offset is cleared.
		GoTweenConfig stage3CompleteConfig = new GoTweenConfig()
			.localEulerAngles(new Vector3(0f,0f, stopForce), true)
			.setEaseType(spinStage3Type)
			.onComplete(delegate(AbstractGoTween punchComplete) { OnSpinComplete(toValue); });
		
		GoTween stage1Chain = new GoTween(grid.gameObject.transform, stage1Duration, stage1CompleteConfig);
		GoTween stage2Chain = new GoTween(grid.gameObject.transform, stage2Duration, stage2CompleteConfig);
		GoTween stage3Chain = new GoTween(grid.gameObject.transform, stage3Duration, stage3CompleteConfig);
		
		tweenChain.append(stage1Chain).append(stage2Chain).append(stage3Chain).autoRemoveOnComplete = true;
		tweenChain.play();

		// The looping source is kept so StopWheelSound can stop it when stage two ends.
		wheelSpinLooping = SoundManager.PlaySFX(wheelSpinSound, true, 0.0f);
	}

	private void OnSpinComplete(float angle)
	{
		grid.gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0f,0f, angle));
		ToggleSpinCollider(true);
		lightEffects.ChangeState(BaseLightEffects.STATE.IDLE);
		isSpinning = false;
		SetActiveWinGroup(false);
		SetActiveBuyButton(true);
		SetActiveAddJackpotButton(true);
	}
	
	private void StopWheelSound()
	{
		if (wheelSpinLooping)
		{
			SoundManager.StopSFXObject(wheelSpinLooping);
		}
		
		SoundManager.PlaySFX(wheelStopSound);
		SoundManager.PlaySFX(wheelWinSound, false, 0.3f);
	}

	private void DetermineWin()
	{
		// Jackpot detection compares prize values, not wedge indices.
		if (Economy.bonusWheelResult == (decimal)dailyJackpotTotal)
		{
			Debug.LogError("(Not an error) BonusWheel jackpot won!");
			SetActiveJackpotWin(true);
		}
		
		coinLauncher.Play();
		SoundManager.PlaySFX(coinLauncherSound);
		SetActiveWinGroup(true);
		
		StopWheelSound();
		// Wins add up across spins until HandleBonusCollected resets the total. Saving right away
		// lets GetCachedPrize restore the total on the next enable.
		total += Economy.bonusWheelResult;
		totalCounter.SetText(total);
		NGUITools.SetActive(continueButton, true);
		ChallengeManager.Contribute(ClubChallengeType.BONUS_WHEEL_WINNINGS, Economy.bonusWheelResult);
		
		PlayerPrefs.SetString("BonusWheelPrizeCache", total.ToString());
	}
	
	private void ToggleSpinCollider(bool isActive)
	{
		spinButton.collider.enabled = isActive;
	}
	
	private void SetActiveWinGroup(bool isActive)
	{
		NGUITools.SetActive(winGroup, isActive);
	}
	
	private void SetActiveBuyButton(bool isActive)
	{
		NGUITools.SetActive(buyButton, isActive);
	}

	private void SetActiveWheelGroup(bool isActive)
	{
		NGUITools.SetActive(wheelGroup, isActive);
	}
	
	private void SetActiveStoreGroup(bool isActive)
	{
		NGUITools.SetActive(storeGroup, isActive);
	}
	
	private void SetActiveAddJackpotGroup(bool isActive)
	{
		NGUITools.SetActive(addJackpotGroup, isActive);
	}

	private void SetActiveJackpotWin(bool isActive)
	{
		if (isActive == true)
		{
			ShowJackpot();
		}
		else
		{
			CloseJackpot();
		}
	}

	private void SetActiveAddJackpotButton(bool isActve)
	{
		//the first if statement is supposed to avoid the buttons flying back in when the buttons shouldnt be disabled:
		//when you open the wheel and its not spinning, all buttons slide back from where they were last and after the tweening
		//they are resent their state
		if (isSpinning)
		{
			NGUITools.SetActive(jackpotButton, false);
			if (doubleJackpotGroup)
				NGUITools.SetActive(doubleJackpotGroup, true);
			return;
		}
		
		if (BonusWheelManager.Instance.HasPurchasedJackpotWedge)
		{
			NGUITools.SetActive(jackpotButton, false);
			if (doubleJackpotGroup)
				NGUITools.SetActive(doubleJackpotGroup, true);
			return;
		}


		NGUITools.SetActive(jackpotButton, isActve);
		if (doubleJackpotGroup)
			NGUITools.SetActive(doubleJackpotGroup, !isActve);
	}
	
	private void SetUpStoreLabels()
	{
		int i = 0;
		// Offers without a credits entry are skipped and do not use up a label. storeLabels needs
		// one slot for each offer that has credits.
		foreach (var offer in SpinWheelPurchaseHandler.SpecialPurchases ())
		{
			if (!offer.ContainsKey ("credits"))
				continue;
			
			// The credit amount is parsed with NumberStyles.Any in the current culture, then
			// reformatted with Game.numberFormatInt.
			storeLabels [i].text = decimal.Parse (offer ["credits"],
				System.Globalization.NumberStyles.Any
			).ToString (Game.numberFormatInt);
			
			i++;
		}
	}
	
	private void AddSpinCheat()
	{
		// Adds a spin only when running in the editor.
		if(Application.isEditor)
		{
			BonusWheelManager.Instance.AddSpins(1);
		}
	}

	/// <summary>
	/// Play the flip once effect
	/// </summary>
	public void Play(decimal targetValue)
	{
		StartCoroutine(DoEffect(targetValue));
	}
	
	private void UpdateCoinLabel(decimal currentValue)
	{
		coinLabel.text = currentValue.ToString(Game.numberFormatInt);
	}
	
	public IEnumerator DoEffect(decimal targetValue)
	{
		// Waits out the jackpot fly-in tween, plus 0.1 s, before the count-up starts.
		yield return new WaitForSeconds(jackpotTweenPos.duration + jackpotTweenPos.delay + 0.1f);
		StartCountUp(targetValue);
	}
	
	private void StartCountUp(decimal targetValue)
	{     
		// The count always starts from zero, whatever CurrentValue held before.
		currentValue = 0;

		StartCoroutine(CountUp(targetValue));
	}

	/// <summary>
	/// Do the count up logic oer time
	/// 
	/// 1) Loop through using Time.deltaTime to smooth out count up
	/// 2) update current base currency value
	/// </summary>
	private IEnumerator CountUp(decimal targetValue)
	{
		// This is a rate per second, scaled by Time.deltaTime each frame. A target of 1,000,000
		// over 5 s gives 200,000 per second, or about 3,333 per frame at 60 fps.
		decimal incrementPerFrame = (targetValue - currentValue) / (decimal)countDuration;
		
		// A target of zero or less skips the loop and goes straight to the punch and final value.
		while (currentValue < targetValue)
		{
			currentValue += incrementPerFrame * (decimal)Time.deltaTime;
			UpdateCoinLabel(currentValue);
			yield return null;
		}

		GoTweenConfig punchConfiguration = new GoTweenConfig()
			.localPosition(new Vector3(0,10,0), false)
				.setEaseType(GoEaseType.Punch)
				.onComplete(delegate(AbstractGoTween completed) { OnPunchComplete(); });

		Go.to(coinLabel.transform, 0.5f, punchConfiguration);

		// The last frame can overshoot, so the value is set to the exact target.
		currentValue = targetValue;
		UpdateCoinLabel(currentValue);
	}

	void OnPunchComplete()
	{
		// Plays the fly-in tween backwards, then closes the jackpot group once that reverse has
		// had time to finish.
		jackpotTweenPos.Play(false);
		Invoke("CloseJackpot", jackpotTweenPos.duration + jackpotTweenPos.delay);
	}

	/// <summary>
	/// Shows the animation of the jackpot wedge flying into the center and spinning over and over until 
	/// we count it up.
	/// </summary>
	private void ShowJackpot()
	{
		// Resetting first makes the fly-in restart from its beginning on every jackpot.
		jackpotTweenPos.Reset();
		jackpotTweenPos.Play(true);

		NGUITools.SetActive(jackpotGroup, true);

		coinLabel.text = string.Empty;
		
		jplightEffects.Idle1();

		// Starts the delayed count from 0 to dailyJackpotTotal.
		Play(dailyJackpotTotal);
	}

	private void CloseJackpot()
	{
	    jplightEffects.ForceStopAllAnimations();
		NGUITools.SetActive(jackpotGroup, false);
		// Posts UpdatePlayerStats through NotificationCenter each time the jackpot group closes.
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	public void ShowBonusCompleteWindow()
	{
		lightEffects.ForceStopAllAnimations();
		InitBonusCollectWindow();

		float windowCloseTweenDuration = 0.0f;
		
		// The window closes only after the slowest tween finishes. Tweens with delay 0.2 and
		// duration 0.5, and with delay 0 and duration 0.6, give 0.7.
		for(int i = 0; i < windowCloseTweens.Length; i++)
		{
			//We want to grab the longest duration of the window close tweens
			if((windowCloseTweens[i].delay + windowCloseTweens[i].duration) > windowCloseTweenDuration)
			{
				windowCloseTweenDuration = windowCloseTweens[i].delay + windowCloseTweens[i].duration;
			}
			
			windowCloseTweens[i].Play(false);
		}
		
		DelayCloseBonusWheelComplete(windowCloseTweenDuration);
		
		//We will disable the jackpot group when the bonus window actually closes.
		if(jackpotGroup.activeSelf)
		{
			// Closing here also covers a pending CloseJackpot call, since
			// DelayCloseBonusWheelComplete has just cancelled every invoke on this component.
			SetActiveJackpotWin(false);
		}
	}
	
	public static decimal GetTotalWheelWinnings()
	{
		return total;
	}
	
	private void InitBonusCollectWindow()
	{
		ConnectionlessPopupManager.EnableWindow<LoginBonusPopup>(100);
	}
	
	public static void HandleBonusCollected()
	{
		// Clears the in-memory total and the saved cache together, so GetCachedPrize returns 0 on
		// the next enable.
		total = 0;
		PlayerPrefs.SetString("BonusWheelPrizeCache", "0");
	}
	
	public void DelayCloseBonusWheelComplete(float delay)
	{
		// CancelInvoke with no arguments cancels every pending Invoke on this component, so only
		// the latest close delay stays scheduled.
		CancelInvoke();
		
		Invoke("DeactivateBonusWheelCompleteWindow", delay);
	}
	
	private void DeactivateBonusWheelCompleteWindow()
	{
		NGUITools.SetActive(gameObject, false);
	}
}
