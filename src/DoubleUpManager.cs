/*
 * Runs the double-up gamble on a win that has been taken out of the player's credits. On enable,
 * the award is removed from credits and cached, and five random cards are dealt as history. Each
 * choose method locks input, draws through Game.DubZilch, records suit statistics and adds the
 * drawn card. The public removeCardFirst drops the oldest card, then rearrangeAndCheck lays out
 * the row, refreshes the labels and, when the amount is zero, offers the second-chance button,
 * replays the same cards, or closes. takeWinnings pays the amount back and disables the object;
 * static fields carry the analytics session between StartSession and TrackSessionResult.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Com.EpixCode.Util.Events;

	
public class DoubleUpManager : MonoBehaviour
{
	private const int MIN_DEPTH_BG		= 2;
	private const int MIN_DEPTH_SUIT	= 3;
	private const float DEPTH_DECREMENT 	= 0.1f; // this is how much depth z is reduced per card
	private const float DELAY_CARD		= 0.0f;
	public Transform spawnPoint;
	public GameObject cardParent;
	public GameObject cardPrefab;
	public float MAX_LENGTH 				= 200.0f;
	public float cardsScale 				= 1.0f;	// scale from the editor; this has multiplicative effect with cardScale
	private float cardScale 				= 1.13f;
	public UILabel winningLabel;
	public UILabel twoTimesWinningLabel;
	public UILabel fourTimesWinningLabel;
	public GameObject showLost;				// show the lost black effect
	public GameObject showWin;
	public GameObject showRetry;			// show the retry menu
	public AudioClip cardDrawnSound;

	[SerializeField] private GameObject secondChanceButton;
	[SerializeField] private UILabel takeLabel;

	private int numOfCards;
	private List<DoubleUpCard> cards;
	private CountUpLabel countUp;
	/// <summary>
	/// The amount that Reset and Retry write back. OnEnable stores the award brought in, and every
	/// choose method overwrites it with the amount staked on that pick, so a retry replays the
	/// losing pick with the same stake.
	/// </summary>
	private decimal cachedAmount;
	private bool retryShown = false;					// show the retry secondChance and set a timer to retry once
	/// <summary>
	/// Stops the second-chance offer repeating within one enable once the sale window has opened;
	/// OnEnable clears it, Retry does not.
	/// </summary>
	private bool shownSaleWindowThisRound = false;
	private bool updatingCycle = false;

	/// <summary>
	/// Static, so shared by every instance; Reset clears timesOptedForDoubleUp and each accepted
	/// pick raises it by one.
	/// </summary>
	public static int timesOfferedDoubleUp = 0;
	public static int timesOptedForDoubleUp = 0;
	
	/// <summary>
	/// Checked by every choose method, set false as soon as a pick is accepted so a second tap
	/// cannot draw again, and set true again by Reset and Retry.
	/// </summary>
	public bool isReadyForInput { 
		get; 
		set; 
	}
	/// <summary>
	/// Session data for the DOUBLE_UP_RESULT event; -1 means no session is open.
	/// </summary>
	private static bool isRetryEvent = false;
	private static decimal startCredits = -1;
	private static decimal endCredits = -1;

	/// <summary>
	/// endCredits stays 0 until TrackSessionResult reads the amount again.
	/// </summary>
	private void StartSession(bool isRetry = false)
	{
		startCredits = Game.DubZilch.last_awarded_amount;
		endCredits = 0;
		isRetryEvent = isRetry;
	}

	private void TrackSessionResult()
	{
		// takeWinnings calls this before zeroing the amount, so a taken win reports what was paid
		// and a loss reports what was left.
		endCredits = Game.DubZilch.last_awarded_amount;

		Dictionary<string, object> eventAttributes = new Dictionary<string, object>();
		eventAttributes.Add("Start Credits", startCredits);
		eventAttributes.Add("End Credits", endCredits);
		eventAttributes.Add("2x Bets", App.Player.Properties.DoubleUp2XTotal);
		// Losses are totals minus wins; for example, 10 2x bets with 6 wins report 4 lost.
		eventAttributes.Add("2x Bets Lost", App.Player.Properties.DoubleUp2XTotal - App.Player.Properties.DoubleUp2XWins);
		eventAttributes.Add("4x Bets", App.Player.Properties.DoubleUp4XTotal);
		eventAttributes.Add("4x Bets Lost", App.Player.Properties.DoubleUp4XTotal - App.Player.Properties.DoubleUp4XWins);
		eventAttributes.Add("Is 2nd Chance", isRetryEvent);
		// The handler is null-checked so a missing handler reports false instead of throwing.
		eventAttributes.Add("2nd Chance Perk Active", DefaultHandler<TimedSalesHandler>.Instance != null && DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale3_DoubleUp));
		App.Tracker.track(Events.DOUBLE_UP_RESULT, eventAttributes, false);
		startCredits = -1;
	}

	/// <summary>
	/// Tallies each drawn suit into per-suit and per-colour counters. The codes are 1, 2, 4 and 8,
	/// and any other value is only logged.
	/// </summary>
	private void AccumulateCardResult(int suit)
	{
		switch (suit) {
			case 4:	// club
				App.Player.Properties.resultsClub++;
				App.Player.Properties.resultsBlack++;
				break;
			case 1:	// spade
				App.Player.Properties.resultsSpade++;
				App.Player.Properties.resultsBlack++;
				break;
			case 8:	// diamond
				App.Player.Properties.resultsDiamond++;
				App.Player.Properties.resultsRed++;
				break;
			case 2:	// heart
				App.Player.Properties.resultsHeart++;
				App.Player.Properties.resultsRed++;
				break;
			default:
				Debug.LogError("DoubleUpManager::No Suit Found for " + suit);
				break;
		}
	}

	void Awake()
	{
		// Registered from Awake to OnDestroy rather than only while enabled, so a purchase
		// completed while the panel is hidden still reaches OnPurchaseComplete.
		App.Purchases.addPurchaseListener(OnPurchaseComplete, OnPurchaseFailed);
	}

	void OnDestroy()
	{
		App.Purchases.RemovePurchaseListeners(OnPurchaseComplete, OnPurchaseFailed);
	}

	void OnEnable()
	{
		// Closing the limited-time offer is handled like a failed purchase, which shows the
		// second-chance button again.
		this.AddGlobalEventListener("ClosedLimitedTimeOffer", OnPurchaseFailed, 1);

		FullScreenManager.Instance.ToggleFullScreen(false, true);
		countUp = winningLabel.GetComponent<CountUpLabel>();
		if (ButtonAutoSpin.Instance)
		{
			ButtonAutoSpin.Instance.CancelAutoSpin();
		}
		GameControlUI.Instance.ToggleDoubleUpButton(false);
		// Moves the award out of the player's credits; takeWinnings pays it back.
		PlayerScore.Instance.RemoveCredits(Game.DubZilch.last_awarded_amount);
		// Cached before Reset because Reset copies cachedAmount back into last_awarded_amount and
		// the count-up start value.
		cachedAmount					= Game.DubZilch.last_awarded_amount;
		retryShown						= false;
		shownSaleWindowThisRound		= false;
		updatingCycle					= false;
		Reset();
		Game.DubZilch.reset();
	}

	private void Reset()
	{
		isReadyForInput 					= true;
		timesOptedForDoubleUp 				= 0;

		if (cards == null)
		{
			cards = new List<DoubleUpCard>();
		}
		
		Game.DubZilch.last_awarded_amount 	= cachedAmount;
		countUp.mStartValue					= cachedAmount;
		setWinnings();
		clearCards();

		// Deals five random history cards without sound.
		randomCardsOut(5);

		showLost.SetActive(false);
		showWin.SetActive(false);
		showRetry.SetActive(false);
		NGUITools.SetActive(secondChanceButton, false);
		takeLabel.text = Localization.Localize("DOUBLEUP_TAKE", string.Empty);

		StartSession();
	}

	/// <summary>
	/// Replays after a loss without clearing the card row. The amount returns to the stake of the
	/// losing pick, and the new analytics session is flagged as a retry. Unlike Reset, it keeps
	/// timesOptedForDoubleUp and deals no new cards.
	/// </summary>
	private void Retry()
	{
		// play the same cards as before
		isReadyForInput						= true;
		Game.DubZilch.last_awarded_amount 	= cachedAmount; // restore the cached amount
		Game.DubZilch.reset();

		countUp.mStartValue					= cachedAmount;
		StartSession(isRetry: true);
		setWinnings();

		showLost.SetActive(false);
		showWin.SetActive(false);
		showRetry.SetActive(false);
		NGUITools.SetActive(secondChanceButton, false);
		takeLabel.text = Localization.Localize("DOUBLEUP_TAKE", string.Empty);
	}

	void OnDisable()
	{
		FullScreenManager.Instance.ToggleFullScreen(false, true);
		this.RemoveGlobalEventListener("ClosedLimitedTimeOffer", OnPurchaseFailed);
		// Stops a pending ShowRetryEffect and any calls scheduled with Invoke; OnEnable sets the
		// state up again from scratch.
		StopAllCoroutines();
		CancelInvoke();
	}

	void Update()
	{
		// Editor-only debug keys: j redeals five random cards, and k adds the last drawn card
		// again.
		if (Input.GetKeyDown("j") && Application.isEditor)
		{
			clearCards();
			randomCardsOut(5);
		}
		if (Input.GetKeyDown("k") && Application.isEditor)
		{
			addCard(Game.DubZilch.cardDrawn, convert: false);
		}
	}

	void clearCards()
	{
		// numOfCards must match cards.Count because the layout loops use it as their bound.
		cards.Clear();
		numOfCards = 0;
		foreach (Transform child in this.cardParent.transform)
		{
			Destroy(child.gameObject);
		}
	}
	
	void randomCardsOut(int num /* number of cards to be random */)
	{
		for(int i = 0; i < num; i++)
		{
			// Random values 0 to 3 are passed with convert true, while drawn cards already arrive
			// as suit codes and use convert false.
			int randomSuit	= RandomSet.singleInRange(0, 3);
			DoubleUpCard doubleUpCard = addCard(randomSuit, true, false);
			doubleUpCard.ToggleCardTypes();
		}
		// Laid out once after all five cards are added, since the spacing depends on the final
		// count.
		rearrangeCardsDepthPosition();
	}

	DoubleUpCard addCard(int suit, bool convert = true, bool playSound = true)
	{
		// Every new card starts at spawnPoint; rearrangeCardsDepthPosition later sets its place in
		// the row.
		DoubleUpCard doubleUpCard 	= NGUITools.AddChild(cardParent, cardPrefab).GetComponent<DoubleUpCard>();
		
		doubleUpCard.changeCardSuit(suit, convert);
		doubleUpCard.doubleUpManager 		= this;
		
		doubleUpCard.transform.position 	= spawnPoint.transform.position;
		// This scale holds only until rearrangeCardsDepthPosition, which sets x and y to
		// cardsScale and z to 1.
		doubleUpCard.transform.localScale 	= new Vector3(cardScale, cardScale, cardScale);
		cards.Add(doubleUpCard);
		numOfCards++;

		if (playSound) {
			SoundManager.PlaySFX(cardDrawnSound);
		}

		return doubleUpCard;
	}
	
	/// <summary>
	/// Rearrange the depth of cards in the right position after a card is removed
	/// <para>Card depths are a parent depth (for bg) and child depths (for suit decoration)</para>
	/// </summary>
	void rearrangeCardsDepthPosition()
	{
		// Spreads the cards evenly over MAX_LENGTH. With 200 and five cards the spacing is 50 and
		// the first card starts at -100, giving x positions -100, -50, 0, 50 and 100.
		float spaceBetween	= MAX_LENGTH / (numOfCards - 1);
		Vector3 newCardPos 	= new Vector3(0.0f, 0.0f, 0.0f);
		
		newCardPos.x 		-= (numOfCards - 1) * spaceBetween / 2;
		
		int depthIterator		= 0;

		// reset all the card depth first
		for (int i = 0; i < numOfCards; i++)
		{
			// loop through each suit and set to 3
			for(int j = 0; j < cards[i].suits.Length; j++)
			{
				// Depths go back to MIN_DEPTH_SUIT and MIN_DEPTH_BG, because the second loop
				// adds to them rather than assigning.
				cards[i].suits[j].depth = MIN_DEPTH_SUIT;
			}
			cards[i].cardBG.depth = MIN_DEPTH_BG;
		}

		for (int i = 0; i < numOfCards; i++)
		{
			newCardPos.y = 0.0f;
			cards[i].gameObject.transform.localPosition = newCardPos;
			newCardPos.x += spaceBetween;	// for next card pos next time
						
			// Each later card sits 0.1 closer on z.
			newCardPos.z -= DEPTH_DECREMENT;

			cards[i].gameObject.transform.localScale = new Vector3(cardsScale, cardsScale, 1.0f);
		
			// plus min depth for each card
			for (int j = 0; j < cards[i].suits.Length; j++)
			{
				UISprite suit = cards[i].suits[j];
				// depthIterator grows by 2 per card, so card 0 gets background 2 and suits 3, card
				// 1 gets 4 and 5, and card 2 gets 6 and 7. Each card draws over the one before,
				// and its suit over its own background.
				suit.depth += depthIterator;
			}

			UISprite cardBG = cards[i].cardBG;
			cardBG.depth += depthIterator;
			
			// add depth difference between this and the next card
			depthIterator += (MIN_DEPTH_SUIT - MIN_DEPTH_BG + 1);
		}
	}

	void takeWinnings()
	{
		// Credits are paid and the event is tracked before the amount is zeroed, because both read
		// last_awarded_amount.
		PlayerScore.Instance.AddCredits(Game.DubZilch.last_awarded_amount, 0.2f, false, true); 
		if (startCredits >= 0) { TrackSessionResult(); }
		WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, Game.DubZilch.last_awarded_amount);
		Game.DubZilch.last_awarded_amount = 0;
		this.gameObject.SetActive(false);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void chooseBlack()
	{
		// A pick is accepted only when input is open and there is something to stake.
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			// The stake is cached before draw changes last_awarded_amount, so Retry can restore
			// it.
			cachedAmount 	= Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			// Colour picks pass a colour constant with true; the suit picks below pass a suit code
			// with false.
			Game.DubZilch.draw(Game.DubZilch.BLACK, true);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesBlack++;
			// With DELAY_CARD at 0, the card is still added by a later Invoke call rather than
			// inside this method.
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}	
	
	void chooseRed()
	{
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			cachedAmount = Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			Game.DubZilch.draw(Game.DubZilch.RED, true);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesRed++;
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}

	void chooseSpade()
	{
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			cachedAmount	= Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			Game.DubZilch.draw(1, false);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesSpade++;
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}

	void chooseHeart()
	{
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			cachedAmount	= Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			Game.DubZilch.draw(2, false);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesHeart++;
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}	

	void chooseClub()
	{
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			cachedAmount	= Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			Game.DubZilch.draw(4, false);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesClub++;
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}	

	void chooseDiamond()
	{
		if (isReadyForInput && Game.DubZilch.last_awarded_amount > 0)
		{
			isReadyForInput = false;
			cachedAmount	= Game.DubZilch.last_awarded_amount;
			timesOptedForDoubleUp += 1;
			Game.DubZilch.draw(8, false);
			AccumulateCardResult(Game.DubZilch.cardDrawn);
			App.Player.Properties.timesDiamond++;
			Invoke("getNewCardAndCheck", DELAY_CARD);
		}
	}

	/// <summary>
	/// Only adds the card; layout and the win or loss check wait for removeCardFirst.
	/// </summary>
	void getNewCardAndCheck()
	{
		addCard(Game.DubZilch.cardDrawn, convert: false);
	}

	/// <summary>
	/// Drops the oldest card, if any, and schedules rearrangeAndCheck 0.01 seconds later; this is
	/// the only path to that check.
	/// </summary>
	public void removeCardFirst()
	{
		if (cards.Count > 0)
		{
			Destroy(cards[0].gameObject);
			cards.RemoveAt(0);
			numOfCards--;
		}
		Invoke("rearrangeAndCheck", 0.01f);
	}	
	
	void rearrangeAndCheck()
	{
		rearrangeCardsDepthPosition();
		setWinnings();
		// A zero amount means the last pick lost, and the branches below decide what the player
		// sees.
		if (Game.DubZilch.last_awarded_amount <= 0)
		{
			bool timedDoubleUpActive = DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale3_DoubleUp);

			// On a first loss with the sales feature on and no perk active, the second-chance
			// button is offered and the take button reads EXIT.
			if (!timedDoubleUpActive && !shownSaleWindowThisRound && DefaultHandler<TimedSalesHandler>.Instance.IsFeatureEnabled)
			{
				TrackSessionResult();
				NGUITools.SetActive(secondChanceButton, true);
				
				if (Game.DubZilch.last_awarded_amount <= 0)
				{
					takeLabel.text = Localization.Localize("EXIT", string.Empty);
				}

				ShowLostEffect();
			}
			else if (timedDoubleUpActive && !retryShown)
			{
				// With the perk active and no retry yet in this enable, the retry panel is shown
				// and the same cards replay after 4 seconds.
				TrackSessionResult();
				ShowRetry();
				Invoke("Retry", 4.0f);
			}
			else
			{
				// Any other loss is final, and the panel closes after 4 seconds.
				TrackSessionResult();
				ShowLostEffect();
				DisableManagerDelayed(4.0f);
			}
		}
		else
		{
			MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.wins.doubleUpWinSound, "UI");
		}
	}
	
	/// <summary>
	/// Marks the sale window as used for this enable, hides the button, and opens the double-up
	/// sale with Double_Up as the purchase point.
	/// </summary>
	void ShowBuyLimitedOffer()
	{
		shownSaleWindowThisRound 	= true;
		updatingCycle				= true;

		if (secondChanceButton != null) { NGUITools.SetActive(secondChanceButton, false); }

		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Double_Up;
		SaleWindowManager.Instance.SetSaleAndShow (SaleType.TimedSale3_DoubleUp, true, 110);
	}

	void setWinnings()
	{
		// The count-up is set only while its object is active in the hierarchy. The 2x and 4x
		// labels always show the possible results; for example, 150 shows 300 and 600.
		if (countUp.gameObject.activeInHierarchy)
		{
			countUp.SetText(Game.DubZilch.last_awarded_amount);
		}
		twoTimesWinningLabel.text = (Game.DubZilch.last_awarded_amount * 2).ToString(Game.numberFormatInt);
		fourTimesWinningLabel.text = (Game.DubZilch.last_awarded_amount * 4).ToString(Game.numberFormatInt);
	}

	void deactivateThis()
	{
		this.gameObject.SetActive(false);
	}
		
	void OnPurchaseFailed(IEventObject eventObject) { NGUITools.SetActive(secondChanceButton, true); }
	void ShowRetry(float delay = 0.05f)
	{
		retryShown = true;
		// The coroutine is started only on an active object, since StartCoroutine needs an active
		// GameObject.
		if (this.gameObject != null && this.gameObject.activeSelf) { StartCoroutine(ShowRetryEffect(delay)); }
	}

	void DisableManagerDelayed(float time)
	{
		Invoke("deactivateThis", time);
		// The win label shows the amount at the moment of the loss.
		WinValueDisplay.Instance.UpdateWinLabel(WinValueDisplay.E_LABEL_TYPE.PRIMARY, Game.DubZilch.last_awarded_amount); 
	}
	
	void ShowLostEffect()
	{
		showLost.SetActive(true);
	}
	
	IEnumerator ShowRetryEffect(float delay = 0.05f)
	{
		yield return new WaitForSeconds(delay);
		showRetry.SetActive(true);
	}

	private void OnPurchaseComplete(NativePurchase purchase)
	{
		// A purchase that leaves the double-up perk active shows the retry panel after 4 seconds
		// and replays after 8.
		if (DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale3_DoubleUp))
		{
			ShowRetry(4.0f);
			Invoke("Retry", 8.0f);
		}
	}
	
	private void OnPurchaseFailed(NativePurchase purchase)
	{
	}
}
