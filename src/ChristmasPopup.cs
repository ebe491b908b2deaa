/*
 * Runs a board of seven presents. The first presents, below numGifts, are bought and then opened.
 * Index 6 can only be opened once every gift below numGifts is open. SelectPresent stores the
 * shown index, sets the tab highlights, the chest sprite and which of three buttons shows, then
 * calls Refresh for the price and credit labels. Opening a present chains timed steps: shake,
 * shrink, sprite swap, grow, coin flight and reward collection. openButtonClicked blocks new
 * presses until DisableCoin runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChristmasPopup : SaleWindow
{
	[SerializeField]
	private PresentTab[] tabs;
	[SerializeField]
	private UILabel eventDescriptionText;
	[SerializeField]
	private UILabel tabDescriptionText;
	[SerializeField]
	private UISprite currPresent;
	[SerializeField]
	private UILabel currPresentIndexLabel;
	[SerializeField]
	private GameObject lastGiftButton;
	[SerializeField]
	private GameObject openGiftButton;
	[SerializeField]
	private UILabel openGiftButtonLabel;
	[SerializeField]
	private Color openGiftButtonOutlineDefault;
	[SerializeField]
	private Color openGiftButtonOutlineAlt;
	[SerializeField]
	private Color openGiftButtonBGColor;
	[SerializeField]
	private UISprite openGiftButtonBG;
	[SerializeField]
	private UILabel creditGainedLabel;
	[SerializeField]
	private GameObject creditGainedGroup;
	[SerializeField]
	private GameObject arrowGroup;
	[SerializeField]
	private GameObject leftArrow;
	[SerializeField]
	private GameObject rightArrow;
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject rayGroup;
	[SerializeField]
	private GameObject coinFlyObject;
	[SerializeField]
	private GameObject coinObject;
	[SerializeField]
	private TweenRotation shakeAnimation;
	[SerializeField]
	private TweenScale scaleAnimation;
	[SerializeField]
	private StatViewReplicator svReplicator;
	private ChristmasSaleHandler seasonalHandler;
	/// <summary>
	/// True from the start of an opening until DisableCoin runs, so OpenOrNextChest ignores presses
	/// in between.
	/// </summary>
	private bool openButtonClicked = false;
	/// <summary>
	/// Tells ScaleAnimationEnded whether the shrink half or the grow half just finished.
	/// </summary>
	private bool scaleOut = false;

	/// <summary>
	/// Static, so all instances share it and it keeps the last viewed present between openings; its
	/// range is 0 to 6.
	/// </summary>
	private static int currentPresentIndex = 0;

	void OnEnable()
	{
		seasonalHandler = SalesHandler.GetSeasonalHandler<ChristmasSaleHandler>();
		Reset();
        for (int i = 0; i < tabs.Length; ++i)
        {
            // Tabs are numbered from 1, and a purchased present shows a tick in place of its
            // number.
            tabs[i].SetupTab(i+1, seasonalHandler.IsPresentPurchased(i), (currentPresentIndex == i) ? true : false);
        }

		// SetupTab has already set every highlight, so clearing tab 0 here does no harm before the
		// stored index is highlighted again.
		SelectPresent(0, currentPresentIndex);
	}
	
	void OnDisable()
	{
		// Leaves the purchase button as the one shown, then tells listeners that the sale window
		// closed.
		ActivateButton(2);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnSalesClosed");
		SaleWindowManager.Instance.ShowBackground(false);
	}

	void Reset()
	{
		creditGainedGroup.SetActive(false);
		arrowGroup.SetActive(true);
		currPresentIndexLabel.gameObject.SetActive(true);
		closeButton.SetActive(true);
		rayGroup.SetActive(false);

		shakeAnimation.enabled = false;
		shakeAnimation.Reset();
		// The chest starts at the identity rotation; it is written over with whatever
		// rotation the shake tween applies next.
		shakeAnimation.transform.localRotation = Quaternion.identity;

		scaleAnimation.enabled = false;
		scaleAnimation.Reset();
		// The chest tween shrinks from 250 x 230 to zero, and the chest itself starts at full
		// size.
		scaleAnimation.from = new Vector3(250f, 230f, 1f);
		scaleAnimation.to = new Vector3(0, 0, 1);
		scaleAnimation.transform.localScale = new Vector3(250f, 230f, 1f);

		leftArrow.SetActive(currentPresentIndex <= 0 ? false : true);
		rightArrow.SetActive(currentPresentIndex >= 6 ? false : true);
		// Also clears openButtonClicked, so an opening cut short by disabling the window does not
		// block the next one.
		DisableCoin();
		SetChestClickable(true);
	}

	/// <summary>
	/// Refresh our UI content.
	/// </summary>
	protected override void Refresh()
	{
		if (currentSale == null)
		{
			return;
		}

		if (seasonalHandler == null)
		{
			return;
		}

		// Index 6 has no gift entry of its own here, so it shows the credits and price of index 5.
		creditsQuantityLabel.text = seasonalHandler.GetCreditsFromPricePointGift(currentPresentIndex >= 6 ? 5 : currentPresentIndex).ToString("##,##0");
		saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}"), StoreController.GetNearestPackagesToPrice(Consumable.credits, seasonalHandler.Gifts[currentPresentIndex>=6? 5 : currentPresentIndex].pricePoint)[0].LocalPrice);
		if (eventDescriptionText)
		{
			eventDescriptionText.text = string.Format(Localization.Localize("christmas_board_description", "Purchase this offer to" + "\n" + "open your present! Your" + "\n" + "{0}th present is FREE after" + "\n" + "opening the other {1}." + "\n" + "HO HO HO!"), 7, 6);
		}
		if (tabDescriptionText)
		{
			// The 30 fills the percentage shown on the tab.
			tabDescriptionText.text = string.Format("+{0}%" + "\n" + Localization.Localize("free_upper", "FREE"), 30);
		}

		RefreshTimer();
	}
	
	protected override void RefreshTimer()
	{
		base.RefreshTimer();
		// Keeps the base countdown text and puts the localized offer label in front of it.
		var text = countDownLabel.text;
		countDownLabel.text = Localization.Localize("limited_time_offer","LIMITED TIME OFFER") + " " + text;
	}

	protected override void OnPurchaseSale(IEventObject clickedObject)
	{
		seasonalHandler.PurchasePresent(currentPresentIndex);
	}

	void NextPresent()
	{
		SelectPresent(currentPresentIndex, currentPresentIndex + 1);
	}

	void PrevPresent()
	{
		SelectPresent(currentPresentIndex, currentPresentIndex - 1);
	}

	void SelectPresent(int prevTab, int index)
	{
		// The arrows are set before the range check, so a step past either end, such as 7 from
		// NextPresent, leaves them right and returns without changing anything.
		leftArrow.SetActive(index <= 0 ? false : true);
		rightArrow.SetActive(index >= 6 ? false : true);

		if (index < 0 || index > 6)
		{
			return;
		}

		tabs[prevTab].HighlightTab(false);
		tabs[index].HighlightTab(true);

		// An opened present shows its opened sprite and credits. Otherwise it shows the closed
		// sprite and its 1-based number; for example, index 2 gives graphic_Christmas-Gift3.
		if (seasonalHandler.IsPresentOpened(index))
		{
			ChangeChest(index);
		}
		else
		{
			creditGainedGroup.SetActive(false);
			currPresentIndexLabel.gameObject.SetActive(true);
			rayGroup.SetActive(false);
			currPresent.spriteName = ("graphic_Christmas-Gift" + (index + 1).ToString());
			currPresentIndexLabel.text = (index + 1).ToString();
		}

		// The index is stored first because CheckToActivateButton and Refresh both read it.
		currentPresentIndex = index;
		CheckToActivateButton(index);
		Refresh();
	}

	void OpenChestAnimation(int index)
	{
		ChangeChest(index);
		ChangeOpenGiftButton(true, true);
	}

	void ChangeChest(int index)
	{
		currPresent.spriteName = ("graphic_Christmas-Gift" + (index + 1).ToString() + "Opened");
		// Index 6 shows the handler's actual last-gift amount, and the others show the bonus from
		// their own gift entry.
		if (index == 6)
		{
			creditGainedLabel.text = seasonalHandler.ActualLastGiftAmount.ToString("##,##0");
		}
		else
		{
			creditGainedLabel.text = seasonalHandler.Gifts[index].bonusCreditsAmount.ToString("##,##0");
		}
	}

	void SetChestClickable(bool val)
	{
		for (int i = 0; i < tabs.Length; ++i)
		{
			tabs[i].collider.enabled = val;
		}
	}

	void ChangeOpenGiftButton(bool wasOpened, bool justOpened = false)
	{
		if (wasOpened)
		{
			// Cancels an unlock still pending from an earlier call, so its timer cannot bring the
			// controls back early.
			StopAllCoroutines();	// stop previous UnlockUI calls... if any
			StartCoroutine(UnlockUI(justOpened));

			creditGainedGroup.SetActive(true);
			currPresentIndexLabel.gameObject.SetActive(false);
			rayGroup.SetActive(true);
			openGiftButtonLabel.text = Localization.Localize("christmas_next_present","NEXT\nPRESENT");
			openGiftButtonLabel.effectColor = openGiftButtonOutlineAlt;
			openGiftButtonBG.color = Color.red;
		}
		else
		{
			// A purchased but unopened present holds the player: the arrows, the close button and
			// the tabs stay off until it is opened.
			creditGainedGroup.SetActive(false);
			arrowGroup.SetActive(false);
			currPresentIndexLabel.gameObject.SetActive(true);
			closeButton.SetActive(false);
			rayGroup.SetActive(false);

			openGiftButtonLabel.text = Localization.Localize("christmas_open_present","OPEN\nPRESENT");
			openGiftButtonLabel.effectColor = openGiftButtonOutlineDefault;
			openGiftButtonBG.color = openGiftButtonBGColor;

			SetChestClickable(false);
			svReplicator.SetStatViewActive(true);
		}
	}

	IEnumerator UnlockUI(bool justOpened)
	{
		// A present opened just now gives the controls back after 3 seconds; otherwise they return
		// at once, with no yield.
		if (justOpened)
			yield return new WaitForSeconds(3.0f);
		closeButton.SetActive(true);
		arrowGroup.SetActive(true);
		SetChestClickable(true);
	}

	void CheckToActivateButton(int index)
	{
		// Turned off first; only the unopened branch of ChangeOpenGiftButton turns it back on.
		svReplicator.SetStatViewActive(false);

		if (index < ChristmasSaleHandler.numGifts)
		{
			if (seasonalHandler.IsPresentPurchased(index))
			{
				ActivateButton(3);
				ChangeOpenGiftButton(seasonalHandler.IsPresentOpened(index));
			}
			else
			{
				ActivateButton(2);
			}
		}
		else if (index == 6)
		{
			// Index 6 gets the open button, set to its OPEN PRESENT state, only when every gift is
			// open; otherwise it gets the last-gift button.
			if (CheckIfAllSixGiftAreOpen())
			{
				ActivateButton(3);
				ChangeOpenGiftButton(false);
			}
			else
			{
				ActivateButton(1);
			}
		}
	}

	bool CheckIfAllSixGiftAreOpen()
	{
		for (int i = 0; i < ChristmasSaleHandler.numGifts; i++)
		{
			if (!seasonalHandler.IsPresentOpened(i))
			{
				return false;
			}
		}
		return true;
	}

	void ActivateButton(int index)
	{
		lastGiftButton.SetActive(false);
		purchaseButtonOne.SetActive(false);
		openGiftButton.SetActive(false);
		
		// Button 1 is the last-gift button, 2 is purchase and 3 is open. All three are hidden
		// first, so any other value leaves none shown.
		switch (index)
		{
		        case 1:
		                lastGiftButton.SetActive(true);
		                break;
		        case 2:
		                purchaseButtonOne.SetActive(true);
		                break;
		        case 3:
		                openGiftButton.SetActive(true);
		                break;
		}
	}

	void OpenOrNextChest()
	{
		if (openButtonClicked)
		{
			return;
		}

		// On an opened present the button acts as NEXT PRESENT.
		if (seasonalHandler.IsPresentOpened(currentPresentIndex))
		{
			NextPresent();
		}
		else
		{
			// The flag is set before the 0.8 second shake so that repeated presses are ignored.
			openButtonClicked = true;
			shakeAnimation.enabled = true;
			Invoke("DelayOpenChest", 0.8f);
		}
	}

	void DelayOpenChest()
	{
		shakeAnimation.enabled = false;
		shakeAnimation.Reset();
		currPresentIndexLabel.gameObject.SetActive(false);
		// Starts the shrink; the opening continues in ScaleAnimationEnded.
		ScaleIn(true);
	}

	void ChestSetting()
	{
		OpenChestAnimation(currentPresentIndex);
	}

	void CollectReward()
	{
		// After index 6 the stored index goes back to 0, and the window hides 1.7 seconds later.
		if (currentPresentIndex == 6)
		{
			currentPresentIndex = 0;
			Invoke("Hide", 1.7f);
		}

		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	void FlyCoin()
	{
		// Ignores the end of a grow that was not part of an opening started by OpenOrNextChest.
		if (!openButtonClicked)
		{
			return;
		}

		coinFlyObject.transform.localPosition = new Vector3(coinObject.transform.localPosition.x, coinObject.transform.localPosition.y, -120);
		coinFlyObject.gameObject.SetActive(true);

		// Index 6 is collected through the handler's reset call; the other indexes are marked as
		// opened.
		if (currentPresentIndex == 6)
		{
			seasonalHandler.CollectSuperGiftAndReset();
		}
		else
		{
			seasonalHandler.OpenPresent(currentPresentIndex);
		}

		// The reward is collected at 0.7 seconds, and at 2.5 seconds the coin is hidden and
		// presses are accepted again.
		Invoke("CollectReward", 0.7f);
		Invoke("DisableCoin", 2.5f);
	}

	void DisableCoin()
	{
		coinFlyObject.gameObject.SetActive(false);
		openButtonClicked = false;
	}

	void ScaleIn(bool val)
	{
		// true shrinks from 250 x 230 to zero and false grows back. The scale is set right away so
		// the first frame matches the tween start.
		if (val)
		{
			scaleAnimation.Reset();
			scaleAnimation.from = new Vector3(250f, 230f, 1f);
			scaleAnimation.to = new Vector3(0, 0, 1);
			scaleAnimation.enabled = true;
			scaleOut = false;
			scaleAnimation.transform.localScale = new Vector3(250f, 230f, 1f);
		}
		else
		{
			scaleAnimation.Reset();
			scaleAnimation.from = new Vector3(0, 0, 1);
			scaleAnimation.to = new Vector3(250f, 230f, 1f);
			scaleAnimation.enabled = true;
			scaleOut = true;
			scaleAnimation.transform.localScale = new Vector3(0, 0, 1);
		}
	}

	void ScaleAnimationEnded()
	{
		// After the shrink, the chest is swapped to its opened sprite while hidden and then grown
		// back. After the grow, the coin flies and the chest returns to full size.
		if (!scaleOut)
		{
			ChestSetting();
			ScaleIn(false);
		}
		else
		{
			FlyCoin();
			scaleAnimation.Reset();
			scaleAnimation.enabled = false;
			scaleAnimation.transform.localScale = new Vector3(250f, 230f, 1f);
		}
	}

	void SelectPresentOne()
	{
		// Each of these does nothing when its present is already shown. Otherwise it selects its
		// index, passing the current one so its highlight is cleared.
		if (currentPresentIndex == 0)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 0);
	}

	void SelectPresentTwo()
	{
		if (currentPresentIndex == 1)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 1);
	}

	void SelectPresentThree()
	{
		if (currentPresentIndex == 2)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 2);
	}
	
	void SelectPresentFour()
	{
		if (currentPresentIndex == 3)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 3);
	}
	
	void SelectPresentFive()
	{
		if (currentPresentIndex == 4)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 4);
	}
	
	void SelectPresentSix()
	{
		if (currentPresentIndex == 5)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 5);
	}
	
	void SelectPresentSeven()
	{
		if (currentPresentIndex == 6)
		{
			return;
		}
		SelectPresent(currentPresentIndex, 6);
	}
}
