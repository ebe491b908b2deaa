/*
 * Attaches a scratch-card bonus to qualifying credit purchases. ProcessPurchase picks a card type,
 * either by weighted roll or by cycling in the editor, and sets the bonus as a fraction of the
 * purchased credits. An upsell card stores the purchase id. PurchaseCurrentUpsell then buys that
 * id again, and the next ProcessPurchase call takes the upsell branch, which grants the chosen
 * extra amount instead of a new card. That call order is shared through the instance fields, so
 * the upsell state lives on the singleton.
 */
using UnityEngine;

public class ScratchCardHandler : DefaultHandler<ScratchCardHandler>
{
	/// <summary>
	/// Extra credits for the pending upsell, granted when its receipt is processed.
	/// </summary>
	private decimal currentExtraAmount;
	private string currentUpsellId;
	private bool purchasingScratcherUpsell;
	private int iter;

	/// <summary>
	/// The weights.
	/// A RandomSet that holds weights of each card type.
	/// </summary>
	private RandomSet weights = new RandomSet();

	public ScratchCardHandler()
	{
	}
	/// <summary>
	/// Forces the deterministic cycling of card types outside the editor as well.
	/// </summary>
	public static bool toggleIter = false;


	/// <summary>
	/// Processes the purchase.
	/// Run when a sale is made.
	/// </summary>
	/// <param name="currentPurchase">Current purchase.</param>
	public void ProcessPurchase(ref PurchaseModel currentPurchase)
	{
		//dont give a scratchcard if in hir mode
		if (SlotsApp.game == GlobalGameNames.GameNames.slots_hirollers)
		{
			return;
		}

		//if defaultpackage, is not -1, and not a product price (pointspack), and the card isn't free (limited_time_deals), 
		//then it's a valid scratchcard purchase - vs others such as 21 classic,store 2, events screen
		if (currentPurchase.DefaultPackage != -1 && currentPurchase.PurchaseType == Consumable.credits && currentPurchase.SalePrice != 0f)
		{
			if (!purchasingScratcherUpsell)
			{
				ScratchCardType scratchcardType = this.GetTypeOfScratchcard();
				if (currentPurchase.TrackerPurchasePoint == TrackerPurchasePoints.Chain_Bonus ||
				         currentPurchase.TrackerPurchasePoint == TrackerPurchasePoints.Pyramid)
				{
					// Rerolls so Chain_Bonus and Pyramid purchases never receive the upsell card.
					while (scratchcardType == ScratchCardType.INSTANT_BONUS_UPSELL)
					{
						scratchcardType = this.GetTypeOfScratchcard();
					}
				}

				currentPurchase.TypeOfScratchcard = scratchcardType;
				
				//amount is based on scratchcard win type
				decimal num = new decimal(0);
				switch (currentPurchase.TypeOfScratchcard)
				{
					case ScratchCardType.INSTANT_BONUS_UPSELL:
						// Multiplication binds first, so only the VIP credits are doubled: 10000
						// credits plus 2000 VIP gives 14000.
						num = currentPurchase.Credits + currentPurchase.VipAddedCredits * 2;
						currentUpsellId = currentPurchase.Id;
						break;

					// Each decimal constructor gives a fraction by its scale: (25, scale 3) is
					// 0.025, (5, 2) is 0.05, and so on up to (5, 1), which is 0.5. So 10000
					// credits plus 2000 VIP on FREE_CREDITS_1 gives 12000 × 0.025 = 300.
					case ScratchCardType.FREE_CREDITS_1: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(25, 0, 0, false, 3); break;
					case ScratchCardType.FREE_CREDITS_2: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(5, 0, 0, false, 2); break;
					case ScratchCardType.FREE_CREDITS_3: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(75, 0, 0, false, 3); break;
					case ScratchCardType.FREE_CREDITS_4: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(1, 0, 0, false, 1); break;
					case ScratchCardType.FREE_CREDITS_5: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(125, 0, 0, false, 3); break;
					case ScratchCardType.FREE_CREDITS_6: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(15, 0, 0, false, 2); break;
					case ScratchCardType.FREE_CREDITS_7: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(25, 0, 0, false, 2); break;
					case ScratchCardType.FREE_CREDITS_8: num = (currentPurchase.Credits + currentPurchase.VipAddedCredits) * new decimal(5, 0, 0, false, 1); Debug.LogError("(Not an error) Max from scratchard!"); break;

				}
				currentPurchase.ScratchCardAmount = num;

			}
			else
			{
				// This receipt is the repeat purchase, so no new card is given.
				currentPurchase.TypeOfScratchcard = ScratchCardType.NONE;

				currentPurchase.AddReward(CREDITS, currentExtraAmount);
				this.RewardPlayer(Consumable.credits, currentExtraAmount);
				// Removes the VIP credits this repeat purchase added, so the upsell pays only the
				// chosen extra amount.
				this.RewardPlayer(Consumable.credits, -currentPurchase.VipAddedCredits);

				currentPurchase.VipAddedCredits = 0m;
				currentExtraAmount = 0m;
				// Resetting here ends the upsell, so the next purchase rolls a card again.
				currentUpsellId = null;

				purchasingScratcherUpsell = false;
			}
		}
		else
		{
			currentPurchase.TypeOfScratchcard = ScratchCardType.NONE;
		}
	}

	public void Clear()
	{
		// Leaves iter alone, so editor cycling continues where it was.
		currentExtraAmount = 0;
		purchasingScratcherUpsell = false;
		currentUpsellId = null;
	}

	public void PurchaseCurrentUpsell(decimal extraAmount)
	{
		// Requires an earlier upsell card to have set currentUpsellId, because that id is what
		// gets bought again.
		currentExtraAmount = extraAmount;
		purchasingScratcherUpsell = true;
		PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Scratchard;

		//currentExtraAmount is purchased in next receipt event as synthetic reward
		PurchaseProxy.Purchase(currentUpsellId);
	}

	/// <summary>
	/// Gets the type of scratchcard.
	/// </summary>
	/// <returns>The type of scratchcard.</returns>
	private ScratchCardType GetTypeOfScratchcard()
	{
		if (Application.isEditor || toggleIter)
		{
			// Mathf.Repeat wraps iter into 0 to 7, so successive calls step FREE_CREDITS_1 through
			// FREE_CREDITS_8 and then start over.
			switch ((int)Mathf.Repeat((float)this.iter++, 8f))
			{
				case 0: return ScratchCardType.FREE_CREDITS_1;
				case 1: return ScratchCardType.FREE_CREDITS_2;
				case 2: return ScratchCardType.FREE_CREDITS_3;
				case 3: return ScratchCardType.FREE_CREDITS_4;
				case 4: return ScratchCardType.FREE_CREDITS_5;
				case 5: return ScratchCardType.FREE_CREDITS_6;
				case 6: return ScratchCardType.FREE_CREDITS_7;
				case 7: return ScratchCardType.FREE_CREDITS_8;
				default:
					Debug.LogError("ScratchCardHandler.GetTypeOfScratchcard(). This should never happen.");
					return ScratchCardType.NONE;
			}
		}

		switch (this.weights.roll(false))
		{
			case 0: return ScratchCardType.FREE_CREDITS_1;
			case 1: return ScratchCardType.FREE_CREDITS_2;
			case 2: return ScratchCardType.FREE_CREDITS_3;
			case 3: return ScratchCardType.FREE_CREDITS_4;
			case 4: return ScratchCardType.FREE_CREDITS_5;
			case 5: return ScratchCardType.FREE_CREDITS_6;
			case 6: return ScratchCardType.FREE_CREDITS_7;
			case 7: return ScratchCardType.FREE_CREDITS_8;
			default:
				Debug.LogError("ScratchCardHandler.GetTypeOfScratchcard(). This should never happen.");
				return ScratchCardType.NONE;
		}
	}

	/// <summary>
	/// Sets up weights.
	/// </summary>
	private void SetupWeights()
	{
		this.weights.replacement = true;
		this.weights.clear();
		// The weights sum to 1000. Index 0 has 200 of them and index 7, the largest 0.5 payout,
		// has 25.
		this.weights.add(0, 200);
		this.weights.add(1, 200);
		this.weights.add(2, 175);
		this.weights.add(3, 150);
		this.weights.add(4, 100);
		this.weights.add(5, 100);
		this.weights.add(6, 50);
		this.weights.add(7, 25);
	}

	#region Singleton
	private static bool _initialized = false;
	private static ScratchCardHandler _instance = null;
	private void Awake()
	{
		// Detaches from any parent first, because DontDestroyOnLoad applies only to root objects.
		gameObject.transform.parent = null;
		DontDestroyOnLoad(gameObject);
		
		// Save off that _instance variable is now considered valid.
		_instance = this;
		_initialized = true;
		
		// Weights are filled in Awake, which AddComponent in Instance triggers at once, so the
		// first roll already has them.
		SetupWeights();
	}

	public static ScratchCardHandler Instance
	{
		get
		{
			// Check if we need to create the object.
			if (_instance == null)
			{
				// No game object. Let's make one...
				GameObject sceneRootObjs = new GameObject("ScratchCardHandler");
				_instance = sceneRootObjs.AddComponent<ScratchCardHandler>();
			}
			return _instance;
		}
	}
	#endregion
}
