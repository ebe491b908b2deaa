/*
 * Shows progress through a row of egg purchases and a jackpot. Refresh copies the handler's
 * purchase level into purchaseHistory and fills the price and jackpot labels. Once the level
 * reaches purchasesToComplete, it swaps the purchase and close buttons for a collect button.
 * OnEnable paints the eggs. When purchaseHistory has risen past the count last shown, it paints
 * the older count, and PostPurchase reveals the newest egg one second later. Collecting claims the
 * reward, asks for a stats update and hides the window.
 */
using System;
using UnityEngine;

public class EasterSalePopup : SaleWindow
{
	[Serializable]
	public struct EasterSaleEgg
	{
		[SerializeField]
		public UISprite easterEggSprite;
		[SerializeField]
		public GameObject eggNumberLabel;
		[SerializeField]
		public GameObject checkedSprite;
	}
	
	[SerializeField]
	private EasterSaleEgg[] easterEggs = new EasterSaleEgg[3];
	[SerializeField]
	private UILabel jackpotCreditsLabel;
	[SerializeField]
	private GameObject closeButton;
	[SerializeField]
	private GameObject collectButton;
	[SerializeField]
	private UILabel jackpotCollectLabel;

	/// <summary>
	/// The level read by the last Refresh.
	/// </summary>
	private int purchaseHistory;
	/// <summary>
	/// The level already shown on the eggs.
	/// </summary>
	private int prevPurchaseHistory;
	private bool initialized = false;

	void Awake()
	{
		// Registered once in Awake, so re-enabling the window does not add the listener again.
		UIEventListener.Get(collectButton).onClick += OnCollectJackpot;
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

		EasterSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<EasterSaleHandler>();
		if (saleHandler == null)
		{
			return;
		}

		purchaseHistory = saleHandler.currentPurchaseLevel;
		
		creditsQuantityLabel.text = (saleHandler.GetCreditsFromPricePointPackage(currentSale)).ToString("##,##0");
		saleDescriptionLabel.text = string.Format(Localization.Localize("for_no_color_lower_loc", "for {0}"), SalesHandler.GetNearestSalePackage(currentSale).LocalPrice);
		jackpotCreditsLabel.text = saleHandler.jackpotBonusCredits.ToString("##,##0");
		jackpotCollectLabel.text = saleHandler.jackpotBonusCredits.ToString("##,##0");

		bool jackpotAchieved = purchaseHistory == EasterSaleHandler.purchasesToComplete;
		NGUITools.SetActive(purchaseButtonOne, !jackpotAchieved);
		NGUITools.SetActive(closeButton, !jackpotAchieved);
		NGUITools.SetActive(collectButton, jackpotAchieved);
		RefreshTimer();
	}
	
	void OnEnable()
	{
		EasterSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<EasterSaleHandler>();

		if (!initialized)
		{
			// On the first enable nothing counts as new, so no egg is animated.
			prevPurchaseHistory = purchaseHistory;
			initialized = true;
		}

		int displayedPurchaseHistory = saleHandler.currentPurchaseLevel;
		if (prevPurchaseHistory < purchaseHistory)
		{
			Invoke("PostPurchase", 1f);
			displayedPurchaseHistory = prevPurchaseHistory;
			prevPurchaseHistory = purchaseHistory;
		}

		for( int i = 0; i < easterEggs.Length; ++i )
		{
			// For example, a shown level of 2 checks eggs 0 and 1 and leaves the rest gray with
			// their numbers.
			if(i < displayedPurchaseHistory)
			{
				easterEggs[i].easterEggSprite.color = Color.white;	// Flat colour
				easterEggs[i].checkedSprite.SetActive(true);
				easterEggs[i].eggNumberLabel.SetActive(false);
			}
			else
			{
				easterEggs[i].easterEggSprite.color = Color.gray;	// Grayscale
				easterEggs[i].checkedSprite.SetActive(false);
				easterEggs[i].eggNumberLabel.SetActive(true);
			}
		}
	}

	void PostPurchase()
	{
		// The newest egg is purchaseHistory - 1, such as index 1 after two purchases. The struct
		// is a copy, but its fields refer to scene objects, so the changes show.
		EasterSaleEgg easterEgg = easterEggs[purchaseHistory-1];
		easterEgg.easterEggSprite.color = Color.white;
		easterEgg.eggNumberLabel.SetActive(false);
		easterEgg.checkedSprite.SetActive(true);

		UITweener[] tweens = easterEgg.checkedSprite.GetComponents<UITweener>();
		for(int i=0; i < tweens.Length; ++i)
		{
			// Each tween is rewound before it is enabled so that it replays from the start.
			tweens[i].Reset();
			tweens[i].enabled = true;	// Plays automatically
		}
	}

	public void OnCollectJackpot(GameObject obj)
	{
		EasterSaleHandler saleHandler = SalesHandler.GetSeasonalHandler<EasterSaleHandler>();
		saleHandler.CollectTotalReward();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
		Hide();
	}

}
