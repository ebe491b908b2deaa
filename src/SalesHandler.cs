/*
 * Picks, stores and serves the one promotional sale the player currently sees, and saves it as
 * JSON in PlayerPrefs so it survives restarts. GetCurrentSale returns the stored sale while it is
 * valid. Otherwise it calls CreateNewSale, which tries these sources in order: the hacked
 * progression cycle, game of the week, an active seasonal sale, and finally a weighted random pick
 * of timed sale, reminder or subscription. Timed-sale choices come from a per-game list that is
 * rebuilt into shared static arrays. Prices are drawn from the store's credit price points, with
 * lower-index points weighted exponentially more. A purchase-intent notification snapshots the
 * current sale, so ProcessPurchase and HandlePurchaseFailed act on the sale the player tapped and
 * pass seasonal sales to a single seasonal handler created by reflection.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using MiniJSON;
using System;

/// <summary>
/// Handles Creation and storing of sales in player Prefs. Manages what sales to have or not to have.
/// 
/// Note :  IMPORTANT! When adding a new sale card type, these handlers need to be updated:
/// #handlers
/// ABtestingHandler - add test case
/// AppConfigurationModel - add getter for sale config
/// ClientProperties - add case for the new property
/// SaleCardUI - update prefab asigning for new sale type
/// 
/// #prefabs
/// </summary>
public class SalesHandler : DefaultHandler<SalesHandler>
{
	/// <summary>
	/// PlayerPrefs key under which the current sale's JSON is stored and read back.
	/// </summary>
	private const string saleKey = "player_current_sale";
	private const string sufixGeneralSale = "_epic_sale";
	/// <summary>
	/// Extra fraction added in GetCreditsAmountByPricePoint: 0.4 means a sale grants 140% of the
	/// base credits per unit of price.
	/// </summary>
	private const decimal SALE_BONUS = 0.4m;
	
	private const int SAME_PURCHASED_SALE = 1;
	private const int ADOVE_MAX_SALE = 2;
	
	private const int SALE_WINDOWS = 5;
	
	/// <summary>
	/// Snapshot of the sale shown when a purchase began. ProcessPurchase, HandlePurchaseFailed and
	/// IsNonPurchaseSaleActive read it instead of currentSale, which may change while the purchase
	/// is pending.
	/// </summary>
	private Sale purchaseIntentSale;

	public Sale PurchaseIntentSale
	{
		get
		{
			return purchaseIntentSale;
		}
		set
		{
			this.purchaseIntentSale = value;
		}
	}

	/// <summary>
	/// Returns the sale lifetime in minutes, which callers add to the current time. It is 1 when
	/// hackedTime is set, 5 for the Spiderman and Avengers umbrella games under Marvel, and 15
	/// otherwise.
	/// </summary>
	private double GetExpirationTime()
	{
		if (hackedTime)
		{
			return 1;
		}
		else
		{
			switch (SlotsApp.game)
			{
				case GlobalGameNames.GameNames.Marvel:
					switch (SlotsApp.umbrellaGame)
					{
						case UmbrellaGames.GameNames.Spiderman:
						case UmbrellaGames.GameNames.Avengers:
							return 5;
						default:
							return 15;
					}
				default:
					return 15;
			}
		}
	} 
	
	/// <summary>
	/// Test switches: hackedTime cuts sale lifetime to one minute, and hackedProgression makes
	/// CreateNewSale step through sale kinds with CreateHackedSale instead of rolling at random.
	/// </summary>
	public bool hackedTime{get;set;}
	public bool hackedProgression{get;set;}

	/// <summary>
	/// Slot counter for CreateHackedSale; each call advances it, so successive new sales cycle
	/// through the slots.
	/// </summary>
	public int hackedSale
	{
		get;
		set;
	}

	/// <summary>
	/// Loaded from PlayerPrefs when the instance is built; AwakeLogic parses it again for the first
	/// instance. SaveCurrentSale encodes it directly, so it must be non-null whenever the sale is
	/// persisted.
	/// </summary>
	private Sale currentSale = ParseCurrentSale();
	/// <summary>
	/// Drops the current sale and builds a new one at once, which is persisted unless no sale can
	/// be created.
	/// </summary>
	public void Reset ()
	{
		this.CleanAndReset();
	}
	
	/// <summary>
	/// Slot 1 is a reminder, slot 2 game of the week, slot 3 subscription, and slots 4 to 3 + N are
	/// the N allowed timed sales. An unavailable slot bumps the counter into the next slot.
	/// </summary>
	private Sale CreateHackedSale()
	{
		hackedSale++;
		
		UpdateAllowedSalesForCurrentGame();
		
		//preper all sale count
		int allSalesCount = 4 + allowedTimeSales.Length;
		// Wrap example with N = 8: the counter runs 1 to 11, and the call after 11 computes 12 %
		// 12 = 0, which the clamp lifts back to 1.
		hackedSale = hackedSale % allSalesCount;
		hackedSale = Mathf.Clamp(hackedSale, 1, allSalesCount);
		
		int min = 0;
		int max = 2; //hackedsale switching between two reminders (non_buyer and vip)
		
		if (hackedSale >= min && hackedSale < max)
		{
			Sale s = new Sale();
			
			// A buyer above VIP level 1 gets vip_reminder and a non-buyer gets
			// non_purchasers_reminder, both priced at the last purchase price. A buyer at VIP
			// level 1 or below falls through to the next slot.
			if(!NonBuyer && VipHandler.Instance.GetVIPLevel(-1) > 1)
			{//vip_reminder
				s.saleType = SaleType.vip_reminder;
				s.pricePoint = MaximumPurchase;
				return s;
			}
			
			if(NonBuyer)
			{//non-purchase_ reminder
				s.saleType = SaleType.non_purchasers_reminder;
				s.pricePoint = MaximumPurchase;
				return s;
			}
			
			hackedSale++;
		}
		
		max++;
		if (hackedSale < max) 
		{
			if (GameOfTheWeek.Instance.isAvailable)
			{
				return new Sale(){saleType = SaleType.game_of_the_week};			
			}
			
			hackedSale++;
		}
		
		max++;
		if (hackedSale < max) 
		{
			if (ShowSubscription)
			{
				return new Sale(){saleType = SaleType.subscription};
			}
			
			hackedSale++;
		}
		
		min = max;
		max = max + allowedTimeSales.Length;
		if (hackedSale >= min && hackedSale < max)
		{
			SaleType requestedSale = (SaleType)allowedTimeSales[hackedSale - min];
			// Timed slots also cycle through price points: slot offset 5 with three store price
			// points uses index 5 % 3 = 2.
			int pricePointIndex = Mathf.Clamp((hackedSale - min) % STORE_pricePoints.Length, 0, STORE_pricePoints.Length - 1);
			return createRandomTimedSale(requestedSale, STORE_pricePoints[pricePointIndex]);
		}

		// Past the last slot, or every slot was skipped: recurse, which increments and wraps
		// again. When no slot can yield a sale, no sale is returned.
		if (allowedTimeSales.Length == 0 && !NonBuyer && !GameOfTheWeek.Instance.isAvailable && !ShowSubscription
			&& VipHandler.Instance.GetVIPLevel(-1) <= 1)
		{
			return null;
		}
		return CreateHackedSale();
	}
	
/*===========================================================================================*/
	public void OnPurchaseIntent(Notification n)
	{
		// Calls GetCurrentSale rather than reading the field, so a sale is created if none is
		// stored.
		this.purchaseIntentSale = this.GetCurrentSale();
	}
	
/*===========================================================================================*/		
	public void HandlePurchaseFailed(ref PurchaseModel failedPurchase)
	{
		// Only purchases that carry the Process_Sale instruction concern sales; all others are
		// ignored.
		if (!failedPurchase.ContainsInstruction(PurchaseCommands.Process_Sale))
		{
			return;
		}
		
		if(seasonalHandler == null)
		{
			return;
		}
		//weird; seems like seasonal handler is set to null before the 'currentSale' is updated properly
		//this check works in all cases.
		if(currentSale == null || purchaseIntentSale == null)
		{
			return;
		}
		// Failures are only forwarded to the seasonal handler; nothing else is changed here.
		seasonalHandler.HandlePurchaseFailed(ref failedPurchase);
	}
	
/*===========================================================================================*/
	public Sale GetCurrentSale()
	{
		// Below player level 2 a stored sale is hidden unless it is a VIP-locked-machine sale.
		// With no stored sale the method goes on and may create one.
		if (!Enabled)
		{
			//force/test sale should go through
			if (currentSale != null && currentSale.saleType != SaleType.TimedSaleSS_VipLockedMachine) //this could possibly mean other test sales could go through too, and thus break this logic
			{
				return null;
			}
		}
		
		// Clearing the sale forces CreateNewSale, whose game-of-the-week branch then builds the
		// replacement.
		if (GameOfTheWeek.Instance.isAvailableAndMustShow)
		{
			this.currentSale = null;
		}		
		
		// Runs before the validity check so the seasonal handler can adjust or replace a seasonal
		// sale by reference first.
		ProcessSeasonalSale(ref currentSale);

		if (this.currentSale != null && this.currentSale.Valid)
		{
			return this.currentSale;
		}
		// May leave currentSale null, for example when the category roll matches no case, so
		// callers must handle a null result.
		this.CreateNewSale();
		
		return this.currentSale;
	}
	
	/// <summary>
	/// Forces a NON-seasonal sale to occur, if the current sale was not a seasonal type.
	/// </summary>
	/// <param name='saleType'></param>
	/// <param name='peekPricePoint'></param>
	public void ForceSpecificSale(SaleType saleType, float pricePoint = 0, string extraInfo="") 
	{				
		// Forcing a VIP-locked-machine sale again only swaps its machine info and saves it,
		// keeping its price and expiration.
		if (currentSale != null && saleType == SaleType.TimedSaleSS_VipLockedMachine && currentSale.saleType == SaleType.TimedSaleSS_VipLockedMachine)
		{
			currentSale.extraInfo = extraInfo;
			PersistCurrent();
			return;
		}
		
		float selectedPricePoint = 0;
		
		if (isTimeSale(saleType))
		{
			Clean();
			
			// A price point is used only when it exactly matches a store price point; otherwise 0
			// is passed and createRandomTimedSale picks one at random. VIP-locked-machine sales
			// are repriced inside createRandomTimedSale either way.
			if (pricePoint > 0 && Array.IndexOf(STORE_pricePoints, pricePoint) >= 0)
			{
				selectedPricePoint = pricePoint;
			}
			
			currentSale = createRandomTimedSale(saleType, selectedPricePoint);		
			
			// Replaces the random machine name chosen in createRandomTimedSale with the caller's
			// value.
			if (saleType == SaleType.TimedSaleSS_VipLockedMachine)
				currentSale.extraInfo = extraInfo;
		}
		else if (IsSeasonalSale(saleType))
		{
			// Seasonal sales are never created here; only a running sale of the same type can be
			// repriced.
			if (currentSale.saleType == saleType)
			{//change price point only
				if (pricePoint > 0 && Array.IndexOf(STORE_pricePoints, pricePoint) >= 0)
				{
					currentSale.pricePoint = pricePoint;
					currentSale.packageIndex = GetPackageIndexForSale(currentSale.pricePoint);
				}			
			}
		}
		else if ((saleType == SaleType.non_purchasers_reminder && NonBuyer) 
			|| (saleType == SaleType.vip_reminder && NonBuyer == false))
		{
			// Reminders are forced only when they fit the player: non_purchasers_reminder for
			// non-buyers and vip_reminder for buyers, with no VIP level check.
			Clean();
			currentSale = new Sale();
			currentSale.saleType = saleType;
			currentSale.pricePoint = MaximumPurchase;
		}
		
		//if we're not in one of the cases above this will not be executed
		if (currentSale == null) return;
		
		// Any sale left in place, including a seasonal one or an existing sale when saleType
		// matched no branch, gets a fresh expiration of GetExpirationTime minutes and is saved.
		currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(this.GetExpirationTime());
		PersistCurrent();
	}
	
	/// <summary>
	/// The category follows enum order: values at or above TIMED_SALES_LIMIT are timed sales, and
	/// values from pSeasonalSaleLimit up to just below it are seasonal.
	/// </summary>
	private bool isTimeSale(SaleType saleType)
	{
		if (saleType < SaleType.TIMED_SALES_LIMIT) return false;
		return true;
	}

	private bool IsSeasonalSale(SaleType saleType)
        {
        if (saleType >= SaleType.pSeasonalSaleLimit && saleType < SaleType.TIMED_SALES_LIMIT) return true;
        return false;
        }
	
	private void CleanAndCreateNew(SaleType saleType)
	{
		this.currentSale = new Sale();
		this.currentSale.saleType = saleType;
	}
	
	/// <summary>
	/// Writes the JSON and flushes PlayerPrefs to disk at once, so the sale survives an abrupt
	/// exit.
	/// </summary>
	private void PersistCurrent()
	{
		this.SaveCurrentSale();
		PlayerPrefs.Save();
	}
	
	private void CreateNewSale()
	{
		// Hacked progression takes priority over every other source, including game of the week.
		if (this.hackedProgression)
		{
			this.currentSale = this.CreateHackedSale();
			if (this.currentSale == null) return;
			this.currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(this.GetExpirationTime());
			PersistCurrent();
			return;
		}

		if (GameOfTheWeek.Instance.isAvailableAndMustShow)
		{
			this.currentSale = new Sale();
			this.currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(this.GetExpirationTime());
			this.currentSale.saleType = SaleType.game_of_the_week;
			PersistCurrent();
			return;
		}		
		
		// A seasonal sale keeps its own expiration, the season's end date, instead of the
		// GetExpirationTime window.
		Sale activeSeasonal = GetActiveSeasonalSale();
		if (activeSeasonal != null)
		{
			this.currentSale = activeSeasonal;
			PersistCurrent();
			return;
		}
		
		// If no category was added to the set, the roll result is cast unchecked and may match no
		// case, in which case no sale is kept.
		SaleCategory category = getRandomSaleCategory();
		
		switch (category)
		{
			case SaleCategory.TimedSale:
				this.currentSale = createRandomTimedSale();
				break;
			case SaleCategory.Reminder:				
				this.currentSale = new Sale();
				this.currentSale.saleType = NonBuyer ? SaleType.non_purchasers_reminder : SaleType.vip_reminder;
				this.currentSale.pricePoint = MaximumPurchase;
				break;
			case SaleCategory.Subscription:
				this.currentSale = new Sale();
				this.currentSale.saleType = SaleType.subscription;
				break;
			default:
				this.currentSale = null;
				return;
		}
		
		this.currentSale.expirationTime = DateTimeCheat.UtcNow.AddMinutes(this.GetExpirationTime());
		PersistCurrent();
	}
	
	/// <summary>
	/// Non-buyers get Reminder at weight 2 and TimedSale at 1. Buyers get TimedSale at 4, Reminder
	/// at 1 from VIP level 2, and Subscription at 1 when ShowSubscription holds. TimedSale is added
	/// only when the game allows at least one timed sale.
	/// </summary>
	private SaleCategory getRandomSaleCategory()
	{
		RandomSet randomSet = new RandomSet();
		
		if (NonBuyer)
		{
			randomSet.add((int)SaleCategory.Reminder, 2);			
			
			// GameTimeSales rebuilds the allowed list before its length is read.
			if (GameTimeSales.Length > 0)
			{
				randomSet.add((int)SaleCategory.TimedSale, 1);
			}
		}
		else
		{
			if (GameTimeSales.Length > 0)
			{
				randomSet.add((int)SaleCategory.TimedSale, 4);
			}
			
			if (VipHandler.Instance.GetVIPLevel(-1) >= 2)
			{
				randomSet.add((int)SaleCategory.Reminder, 1);
			}

			if (ShowSubscription)
			{
				randomSet.add((int)SaleCategory.Subscription, 1);
			}
		}
		
		
		return (SaleCategory)randomSet.roll();
	}
	
	private Sale createRandomTimedSale(SaleType forceSaleType = SaleType.SLC_default_saletype, float forcePricePoint = 0)
	{
		Sale s = new Sale();
		
		if (forceSaleType == SaleType.SLC_default_saletype)
		{
			RandomSet randomSaleType = new RandomSet();
			
			for (int i = 0; i < allowedTimeSales.Length; ++i)
			{
				SaleType sale = (SaleType)allowedTimeSales[i];
				
				// Each allowed type weighs 1 plus its purchase count, so a type bought three times
				// weighs 4 against 1 for a type never bought. The roll yields the list position,
				// not the type.
				int weight = 1 + DefaultHandler<TimedSalesHandler>.Instance.GetTimeSalesPurchasedCount(sale.ToString());
				randomSaleType.add(i, weight);
			}
			
			var roll = randomSaleType.roll();			
			s.saleType = (SaleType)allowedTimeSales[roll];
		}
		else
		{
			s.saleType = forceSaleType;
		}
		
		// VIP-locked-machine sales get a random machine name and are always repriced with a floor
		// of 19.99, replacing any forced price.
		if (s.saleType == SaleType.TimedSaleSS_VipLockedMachine)
		{
			s.extraInfo = LevelManager.GetRandomVipLockedMachineName();
			
			//forceprice is a mimimum now, this value should leave the final pricepoint always in the 49.99;if the value is bigger then
			//the other timed sales will never be available
			forcePricePoint = ChoosePriceForTimedSale(19.99f);
		}
		
		if (forcePricePoint != 0)
		{
			s.pricePoint = forcePricePoint;
		}
		else
		{
			s.pricePoint = ChoosePriceForTimedSale();
		}
		
		s.packageIndex = GetPackageIndexForSale(s.pricePoint);
		
		return s;
	}
	
	/// <summary>
	/// Array.IndexOf needs an exact float match. An unlisted price gives -1, which the clamp turns
	/// into 0, the first package.
	/// </summary>
	public static int GetPackageIndexForSale(float pricePoint)
	{
		return Mathf.Clamp(Array.IndexOf(STORE_pricePoints, pricePoint),0, STORE_pricePoints.Length-1);
	}
	
	/// <summary>
	/// Every store price point at or above the larger of the last purchase price and minValue
	/// becomes a candidate.
	/// </summary>
	public static float ChoosePriceForTimedSale(float minValue = 0)
	{
		
		RandomSet randomPricePoint = new RandomSet();
		//choose between real money purchased value and mimimum price point
		float viablePoint = Math.Max(MaximumPurchase, minValue);
		
		for (int i=0; i < STORE_pricePoints.Length; i++)
		{
			if (viablePoint <= STORE_pricePoints[i])
			{
				// Cheaper pricepoints always have preference since the maximun point is also less likely to be selected the weight is calculated as an exponential form
				int weight = (int)Math.Pow(2, STORE_pricePoints.Length - i);
				
				randomPricePoint.add(i, weight);
			}
		
		}
		
		//if no pricepoints - for example vip 9 purchases the 150$ pack, then no pack will be available, so timed sales will not be generated
		if (randomPricePoint.count() == 0)
		{
			// The last price point is the fallback at weight 1, so a price is always returned.
			randomPricePoint.add(STORE_pricePoints.Length - 1, 1);
		}
		
		int roll = randomPricePoint.roll();
		return STORE_pricePoints[roll];
	}
	
#region SaleSaving

	/// <summary>
	/// Static because the field initializer calls it. With no stored key it returns an empty sale
	/// whose expiration is two days in the past, measured on the real clock rather than
	/// DateTimeCheat.
	/// </summary>
	private static Sale ParseCurrentSale()
	{		
		if (PlayerPrefs.HasKey(saleKey))
		{
			Dictionary<string, object> saleJson = Json.Deserialize(PlayerPrefs.GetString(saleKey, "{}")) as Dictionary<string, object>;
				
			Sale s = new Sale();
			s.Decode(saleJson);		
			return s;
		}
		else
		{
			return new Sale(){expirationTime = System.DateTime.UtcNow.AddDays(-2)};
		}

	}

	/// <summary>
	/// Encodes currentSale with no null check and does not flush; PersistCurrent adds the flush.
	/// </summary>
	public void SaveCurrentSale()
	{
		PlayerPrefs.SetString(saleKey, this.currentSale.Encode ());
	}

#endregion


	private void CleanAndReset()
	{
		this.Clean();
		this.CreateNewSale();
	}

	/// <summary>
	/// Clears only memory; the stored JSON stays until the next save.
	/// </summary>
	private void Clean()
	{
		this.currentSale = null;		
	}

	/// <summary>
	/// Also checks the purchase-intent snapshot, so the result stays true during a purchase even
	/// after currentSale has changed. Only non-buyers can get true.
	/// </summary>
	public bool IsNonPurchaseSaleActive()
	{
		if (NonBuyer && currentSale != null && currentSale.saleType == SaleType.non_purchasers_reminder)
		{
			return true;
		}
		
		if (NonBuyer && purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.non_purchasers_reminder)
		{
			return true;
		}
		
		return false;
	}
	
#region sale static

	/// <summary>
	/// Fetched from the store on first use and cached in a static field after that.
	/// </summary>
	private static float[] store_pricePoints;
	private static float[] STORE_pricePoints
	{
		get
		{
			if (store_pricePoints != null)
			{
				return store_pricePoints;
			}
			store_pricePoints = StoreController.GetAvailablePricePoints(Consumable.credits);//credit / currency is always the first pack
			return store_pricePoints;
		}
	}
	/// <summary>
	/// Sales are enabled from player level 2.
	/// </summary>
	public static bool Enabled
	{
		get
		{
			if (App.Player.level < 2)
			{
				return false;
			}
			return true;
		}
	}

	/// <summary>
	/// A player counts as a buyer once their total purchase amount is above zero.
	/// </summary>
	public static bool NonBuyer
	{
		get 
		{
			return App.Player.TotalPurchase <= 0f;
		}
	}
	
	/// <summary>
	/// Returns the last purchase price, which prices reminders and sets the lower bound in
	/// ChoosePriceForTimedSale.
	/// </summary>
	public static float MaximumPurchase
	{
		get 
		{
			return App.Player.LastPurchasePrice;
		}
	}

	/// <summary>
	/// True when subscriptions are enabled in configuration, a SubscriptionHandler exists, and the
	/// player has no subscription or one whose status is not User_Subscribed.
	/// </summary>
	public bool ShowSubscription
	{
		get
		{
			if (!App.Configuration.storeConfig.SubscriptionsEnabled)
			{
				return false;
			}
			
			if (SubscriptionHandler.Instance == null)
			{
				return false;
			}
			
			if (SubscriptionHandler.Instance.CurrentSubscription == null)
			{
				return true;
			}
			
			return SubscriptionHandler.Instance.CurrentSubscription.Status != SubscriptionStatus.User_Subscribed;
		}
	}
	
	/// <summary>
	/// Only vip_reminder, timed and seasonal sales map to a package: the credits package nearest
	/// the sale's price point, or null if none is found.
	/// </summary>
	public static PurchaseModel GetNearestSalePackage(Sale sale)
	{
		if (sale.saleType == SaleType.vip_reminder || sale.IsTimedSale || sale.IsSeasonalSale)
		{
			List<PurchaseModel> selectedCreditPackages = StoreController.GetNearestPackagesToPrice(Consumable.credits, sale.pricePoint, 1);
			if (selectedCreditPackages.Count > 0)
			{
				return selectedCreditPackages[0];
			}
		}
		return null;
	}	
	
	/// <summary>
	/// Finds the credits package nearest the sale's price, then its neighbour in the direction set
	/// by cheaper. Returns null when there is no nearest package.
	/// </summary>
	public static PurchaseModel GetNextNearestSalePackage(Sale sale, bool cheaper=false)
	{
		List<PurchaseModel> nearests = StoreController.GetNearestPackagesToPrice(Consumable.credits, sale.pricePoint, 1);
		
		if (nearests.Count == 0)
		{
			return null;
		}
				
		return StoreController.GetNextNearestPricedPackage(Consumable.credits, nearests[0], cheaper);
	}
	
	/// <summary>
	/// Takes credits per unit price from the package at the highest store price point not above the
	/// sale price. It multiplies that by the sale price plus SALE_BONUS, then rounds to a multiple
	/// of getBonusRoundModifier. Returns -1 when no package is found.
	/// </summary>
	private static decimal GetCreditsAmountByPricePoint (float salePricePoint)
	{
		// LastOrDefault yields 0 when no price point is at or below the sale price.
		float corespondingPP = STORE_pricePoints.LastOrDefault(pricePoint=>pricePoint <= salePricePoint);
		List<PurchaseModel> selectedCreditPackages = StoreController.GetNearestPackagesToPrice(Consumable.credits, corespondingPP,1);
		
		if (selectedCreditPackages.Count == 0)
		{
			return -1;
		}
		
		PurchaseModel pm = selectedCreditPackages[0];
		decimal creditsPerDollar = pm.Credits / (decimal)pm.SalePrice;
		decimal amountByPrice = creditsPerDollar * (decimal)salePricePoint * (1 + SALE_BONUS);
		
		decimal amountWithBonusRound = getBonusRoundModifier();		
		// Example: a package of 10000 credits at price 5 gives 2000 per unit, so a sale price of 5
		// yields 2000 × 5 × 1.4 = 14000. With modifier 10000 that is 1.4, which rounds to 1,
		// returning 10000.
		decimal bonusRound = Math.Round(amountByPrice / amountWithBonusRound, MidpointRounding.AwayFromZero) * amountWithBonusRound;
		
		return bonusRound;
	}

	/// <summary>
	/// Rounding step per game: 100 for the first five listed games, 100000 or 1000000 for the
	/// listed Marvel umbrella games, and 10000 for everything else, including other Marvel umbrella
	/// games.
	/// </summary>
	private static decimal getBonusRoundModifier()
	{
		if(SlotsApp.game == GlobalGameNames.GameNames.Disney ||
			SlotsApp.game == GlobalGameNames.GameNames.Animals ||
			SlotsApp.game == GlobalGameNames.GameNames.Greek ||
			SlotsApp.game == GlobalGameNames.GameNames.EyeOfOra)
		{
			return 100;
		}
		else if(SlotsApp.game == GlobalGameNames.GameNames.Santa)
		{
			return 100;
		}
		else if(SlotsApp.game == GlobalGameNames.GameNames.Marvel)
		{
			if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.IronMan ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Spiderman ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Wolverine ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.BlackWidow ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.TheGreenGiant ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.KillerFrost ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.BlueCrew)
			{
				return 100000;
			}
			else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Pirates ||
				SlotsApp.umbrellaGame == UmbrellaGames.GameNames.WellOfWishes)
			{
				return 1000000;
			}
			else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Amped)
			{
				return 1000000;
			}
		}
		return 10000;
	}
	
	/// <summary>
	/// Timed and seasonal sales use their stored packageIndex, and vip_reminder looks up the
	/// nearest package. Any other type logs an error and returns null.
	/// </summary>
	public static string GetPurchaseIdBySale(Sale sale)
	{
		if (sale.IsTimedSale || sale.IsSeasonalSale)
		{
			return PackagesManager.GetPackageByIndex(CREDITS, sale.packageIndex).getString("id", string.Empty);
		}
		else if (sale.saleType == SaleType.vip_reminder)
		{
			PurchaseModel pm = GetNearestSalePackage(sale);
			if (pm == null)
			{
				return null;
			}
			return pm.Id;
		}
		else
		{
			D.LogClientError("NA", "default", null, "SalesHandler :: Missing ", sale.saleType.ToString().ToLower(), "in the config. Please add it.");
			return null;
		}
	}
	
	/// <summary>
	/// Each of these getters rebuilds the allowed list first; GameTimeSales returns the shared
	/// static array itself.
	/// </summary>
	public static int[] GameTimeSales
	{
		get
		{
			UpdateAllowedSalesForCurrentGame();
			return allowedTimeSales;
		}
	}
	
	public static int[] GameTimeSalesWithoutDoubleUp
	{
		get
		{
			UpdateAllowedSalesForCurrentGame();
			// Keeps only the perk types from the current game's list, leaving out
			// TimedSale_Double.
			return timedSales.Where(t=>t != (int)SaleType.TimedSale_Double && Sale.IsPerkByType((SaleType)t)).ToArray();
		}
	}
	
	public static int[] GameTimedSalesPerks
	{
		get
		{
			UpdateAllowedSalesForCurrentGame();
			return timedSales.Where(t=>Sale.IsPerkByType((SaleType)t)).ToArray();
		}		
	}
	
	public static bool GameAllowsSale(SaleType sale)
	{
		UpdateAllowedSalesForCurrentGame();
		int requestedSale = (int)sale;
		for (int i=0; i < allowedTimeSales.Length; ++i)
		{
			if (allowedTimeSales[i] == requestedSale)
			{
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Rebuilds timedSales from scratch on every call and copies it into allowedTimeSales. A game
	/// with no case gets an empty list, so it has no timed sales and no TimedSale category.
	/// </summary>
	private static void UpdateAllowedSalesForCurrentGame()
	{
		timedSales = new List<int>();
		
		switch (SlotsApp.game)
		{
			case GlobalGameNames.GameNames.Marvel3Reel:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				timedSales.Add((int)SaleType.TimedSaleSS_Coins);
				break;
			case GlobalGameNames.GameNames.Disney:
			case GlobalGameNames.GameNames.Marvel:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				timedSales.Add((int)SaleType.TimedSaleSS_Coins);
				// VIP-locked-machine sales are offered only in Disney and Marvel, and only while
				// locked machines remain.
				if (LevelManager.StillHaveVipLockedMachines())
				{
					timedSales.Add((int)SaleType.TimedSaleSS_VipLockedMachine);	
				}
				break;
			case GlobalGameNames.GameNames.Dragon:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				timedSales.Add((int)SaleType.TimedSaleSS_Coins);
				break;
			case  GlobalGameNames.GameNames.Santa:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				break;
			case GlobalGameNames.GameNames.Halloween:
			case GlobalGameNames.GameNames.Animals:
			case GlobalGameNames.GameNames.Greek:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				break;
			case GlobalGameNames.GameNames.Catch:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Respin);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_Lootbox);
				break;
			case GlobalGameNames.GameNames.EyeOfOra:
				timedSales.Add((int)SaleType.SLC_Perks_20_sale);
				timedSales.Add((int)SaleType.TimedSale_Double);
				timedSales.Add((int)SaleType.TimedSaleSS_BWP);
				timedSales.Add((int)SaleType.TimedSaleSS_Collection);
				timedSales.Add((int)SaleType.TimedSaleSS_LevelUP);
				timedSales.Add((int)SaleType.TimedSaleSS_BonusStore);
				timedSales.Add((int)SaleType.TimedSaleSS_Coins);
				break;
		}
		
		//remove 2x sale if boost is enabled
		if (HighRollerManager.isEnabled)
		{
			timedSales.Remove((int)SaleType.TimedSale_Double);			
		}
		
		allowedTimeSales = new int[timedSales.Count];
		timedSales.CopyTo(allowedTimeSales);
	}

#endregion

#region seasonal

	public SeasonalSaleDefinition[] avilableSeasonalSales
	{
		get
		{
			InitAvilabeSeasonalSales();
			return _seasonalSalesDefinition;
		}
	}

	private SeasonalSaleDefinition[] _seasonalSalesDefinition;

	/// <summary>
	/// Builds the definition array on first use only; later calls reuse the cached array.
	/// </summary>
	private void InitAvilabeSeasonalSales()
	{
		if (_seasonalSalesDefinition == null)
		{
			List<SeasonalSaleDefinition> aux = new List<SeasonalSaleDefinition>();
			
			_seasonalSalesDefinition = new SeasonalSaleDefinition[aux.Count];
			aux.CopyTo(_seasonalSalesDefinition);
		}
	}
	
	private Sale GetActiveSeasonalSale()
	{
		// EyeOfOra never gets seasonal sales.
		if(SlotsApp.game == GlobalGameNames.GameNames.EyeOfOra)
		{
		    return null;
		}

		InitAvilabeSeasonalSales();

		SeasonalSaleDefinition saleDefinition = null;
		
		for (int i=0; i < _seasonalSalesDefinition.Length; ++i)
		{
			SeasonalSaleDefinition seasonal = _seasonalSalesDefinition[i];
			// The loop does not stop at a match, so when several seasons are active the last one
			// in the array wins. It compares DateTimeCheat.Now, local time, against the season
			// dates.
			if (DateTimeCheat.Now >= seasonal.startDate && DateTimeCheat.Now < seasonal.endDate)
			{
				saleDefinition = seasonal;
			}
		}
		
		//we did not find any seasonal sale to dish out.
		if (saleDefinition == null)
		{
			return null;
		}

		// The handler must exist before ProcessSeasonalSale below, which looks it up by type.
		InstantiateSeasonalHandler(saleDefinition); 
		
		Sale sale = GenerateActiveSeasonalSale(saleDefinition);
		
		ProcessSeasonalSale(ref sale);
		return sale;
		
	}
	
	private Sale GenerateActiveSeasonalSale(SeasonalSaleDefinition seasonal)
	{
		Sale generatedSale = new Sale();
		
		generatedSale.saleType = seasonal.type;
		generatedSale.pricePoint = ChoosePriceForTimedSale();
		generatedSale.packageIndex = GetPackageIndexForSale(generatedSale.pricePoint);
		// The sale expires exactly when the season ends, converted to UTC like the other
		// expirations.
		generatedSale.expirationTime = seasonal.endDate.ToUniversalTime();
		return generatedSale;
	}
	
	/// <summary>
	/// Reuses the current handler when its type matches; otherwise builds one from a definition of
	/// that type. The overload returns early once the type matches, so only the first matching
	/// definition takes effect.
	/// </summary>
	private void InstantiateSeasonalHandler(SaleType saleType)
	{
		if (seasonalHandler != null && seasonalHandler.saleType == saleType)
		{
			return;
		}

		InitAvilabeSeasonalSales();
		for (int i=0;i < _seasonalSalesDefinition.Length; ++i)
		{
			if (_seasonalSalesDefinition[i].type == saleType)
			{
				InstantiateSeasonalHandler(_seasonalSalesDefinition[i]);
			}
		}
	}
	
	private void InstantiateSeasonalHandler(SeasonalSaleDefinition seasonal)
	{				
		if (seasonalHandler != null && seasonalHandler.saleType == seasonal.type)
		{
			return;
		}
		
		// Creates the handler by reflection from the class name in the definition and replaces any
		// handler of another type, so only one seasonal handler exists at a time.
		Type seasonalType = Type.GetType(seasonal.controller);
		seasonalHandler = (SeasonalSaleHandler)Activator.CreateInstance(seasonalType);
		seasonalHandler.Init(seasonal);
	}
	
	/// <summary>
	/// Non-seasonal and invalid sales pass through unchanged; a seasonal sale may be altered or
	/// replaced by the handler through the reference.
	/// </summary>
	public void ProcessSeasonalSale(ref Sale sale)
	{
		if (sale == null)
		{
			return;
		}
		
		if (!sale.IsSeasonalSale || !sale.Valid )
		{
			return;
		}
	
		InstantiateSeasonalHandler(sale.saleType);
		if (seasonalHandler != null)
		{
			seasonalHandler.ProcessCurrentSale(ref sale);	
		}
	}

	public SeasonalSaleHandler seasonalHandler
	{
		get;
		set;
	}
	
	/// <summary>
	/// Returns null when there is no instance or the active handler is not a T.
	/// </summary>
	public static T GetSeasonalHandler<T>() where T : SeasonalSaleHandler
	{
		if (SalesHandler._Instance == null)
		{
			return null;
		}		
		
		return SalesHandler._Instance.seasonalHandler as T;
	}

	public void ProcessPurchase (ref PurchaseModel purchase)
	{
		// A purchase made from a vip_reminder resets the sale at once, whatever instructions the
		// purchase carries.
		if(purchaseIntentSale != null && purchaseIntentSale.saleType == SaleType.vip_reminder)
		{
			SalesHandler.Instance.Reset();
			return;
		}
				
		if (!purchase.ContainsInstruction(PurchaseCommands.Process_Sale) || purchaseIntentSale == null)
		{
			return;
		}

		if (this.purchaseIntentSale.IsSeasonalSale)
		{
			// Tags the purchase with the sale window type as its LTO modifier before the seasonal
			// handler processes it.
			purchase.LTOModifier = this.purchaseIntentSale.saleWindowType.ToString();
			InstantiateSeasonalHandler(this.purchaseIntentSale.saleType);
			if (seasonalHandler == null)
			{
				return;
			}
			
			seasonalHandler.ProcessPurchase(ref purchase);
		}
	}
#endregion
	
	/// <summary>
	/// Shared by all instances and rebuilt by UpdateAllowedSalesForCurrentGame.
	/// </summary>
	private static List<int> timedSales;
	private static int[] allowedTimeSales;
	/// <summary>
	/// Static, so the setup below runs once per process; later instances keep only the sale from
	/// the field initializer and register no observer.
	/// </summary>
	private static bool _initialized = false;

	protected override void AwakeLogic()
	{
		base.AwakeLogic ();
		
		if (_initialized)
		{
			return;
		}		
		
		UpdateAllowedSalesForCurrentGame();
		this.currentSale = ParseCurrentSale();
		
		// The observer is registered by method name, which must stay in step with
		// OnPurchaseIntent.
		NotificationCenter.DefaultCenter.AddObserver(this, "OnPurchaseIntent");
		_initialized = true;
	}
	
	private TrackerPurchasePoints[] salePPoints = new TrackerPurchasePoints[]{
		TrackerPurchasePoints.Double_Up, TrackerPurchasePoints.Respin_Freespin, TrackerPurchasePoints.Perk_Banner,  
	};
}
