using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using pririto.storage;
using System.Linq;

/// <summary>
/// Handles interactions between interface and taking actual purchases
/// </summary>
public class StoreController : MonoSingleton<StoreController> {
	[Tooltip("Turn on extended debug log information, and enable the many hotkeys (Q W E R T Y U I O P)")]
	[SerializeField]
	protected bool debug = false;

	public const string FREE_PACKAGE_ID = "FREE_PACKAGE_1";
	/// <summary>
	/// Minimum preferred purchase to use when determining prices to show
	/// </summary>
	static float minimumPreferredPurchase = 19.99f;

	/// <summary>
	/// If true, show local coupon window after OOC popup is dismissed.
	/// </summary>
	bool ShowCouponAfterOOC = false;

	/// <summary>
	/// If true, show Buy Window after OOC popup is dismissed.
	/// </summary>
	bool ShowBuyWindowAfterOOC = false;

	private PurchaseModel lastPurchase;

	public static bool LogDebug {
		get {
			return false;
		}
	}

	public static bool ShouldShowFreeItem {
		get {
			#if UNITY_ANDROID && AMAZON
			return false;
			#else
			return false;
			#endif
		}
	}

	public static StoreController GetInstance()
	{
		if (MonoSingletonSelfGenerating<StoreRootOnDemand>.Instance == null)
		{
			Debug.LogError("Failed to instantiate Store. :(");
		}
		return Instance;
	}

	public static void UpdateStore()
	{
		if (StoreViewUI.GetInstance() == null) return;
		
		StoreViewUI.GetInstance().RefreshTabs();
		StoreViewUI.Instance.UpdateStoreFront();
	}

	public void ShowBuyWindow(Consumable tab = Consumable.credits, string specialMode="none", bool forceUpdateStoreStat=true)
	{
		StoreViewUI.GetInstance().specialMode = specialMode;
		StoreViewUI.GetInstance().OpenStore(tab,forceUpdateStoreStat);
	}

	public void ShowOutOfCreditsMessage(bool showCouponAfter = false, bool showBuyWindowAfter = false){
		StoreViewUI.GetInstance().ShowOutOfCredits();
		ShowBuyWindowAfterOOC = true;
	}

	//internal method for out of credits flow
	public void ResumeAfterOutOfCredits(){
		if(ShowBuyWindowAfterOOC)ShowBuyWindow();
		ShowBuyWindowAfterOOC = false;
	}

	public void ShowNotification(string message, PromptType prompt = PromptType.OK, bool messageIsLocalizationKey = false) {
		StoreViewUI.GetInstance().ShowNotification(message, prompt, messageIsLocalizationKey);
	}

	public void ShowVipWindow(){
		StoreViewUI.GetInstance().ShowVipWindow();
	}

	public static void HandlePurchaseFailed(ref PurchaseModel p)
	{
		MonoSingleton<StoreController>.Instance.lastPurchase = p;
		StoreViewUI.GetInstance().ShowPurchaseFailed();
	}

	public static void HandlePurchased(PurchaseModel p) {
		(GetInstance() as StoreController).DoHandlePurchase(p);
	}

	private IEnumerator WaitAndDoHandlePurchase(PurchaseModel p) {
		yield return new WaitForSeconds(1.0f);
		DoHandlePurchase(p);
	}

	private void DoHandlePurchase(PurchaseModel p) {
		lastPurchase = p;
		StoreViewUI.GetInstance().RefreshTabs();
		NotifyPurchaseCompleted(p);
		DisplayReceipts(p);
		if (!p.ContainsInstruction(PurchaseCommands.Do_Not_Add_To_Vault)) {
			NotificationCenter.DefaultCenter.PostNotification(this, "IncreaseVaultPrize", new Hashtable() {
				{ "amount", (p.Credits + p.VipAddedCredits) },
				{ "isSpin", false }
			});
		}
	}

	private void NotifyPurchaseCompleted(PurchaseModel purchase) {
		NotificationCenter.DefaultCenter.PostNotification(GetInstance(), "OnPurchaseCompleted", new Hashtable() {
			{ "purchase", purchase }
		});
	}

	public static PurchaseModel FindLastPurchase()
	{
		var str = App.Player.LastItemPurchased;
		if(str == " "){
			return null;
		}
		var json = PackagesManager.GetPackageById(str);
		if (json != null) {
			return new PurchaseModel(json);
		}
		return null;
	}

	public PurchaseModel GetFreeNewUserPackage()
	{
		PurchaseModel def = TranslatePackages(Consumable.credits)[0];
		def.SalePrice = 0;
		def.Id = FREE_PACKAGE_ID;
		return def;
	}

	public void RedeemFreePackage(PurchaseModel freebie)
	{
		App.Player.AddCredits(freebie.Credits);
		PlayerPrefs.SetInt("player_got_free_item", 1);
		PlayerPrefs.Save();
		ScratchCardHandler.Instance.ProcessPurchase(ref freebie);
		DisplayReceipts(freebie);
		DefaultHandler<ServerHandler>.Instance.RequestDataFlush(false);
		UpdateStore();
	}

	/// <summary>
	/// Returns a number of packages close to the passed in parameters.  If a specific preference of weighting is given (cheaper relative to the given consumable)
	/// packages equal to the numpackages will be returned.  The first one is the desired package and the other packages will be heavier in certain direction
	/// 
	/// </summary>
	/// <param name="con">Consumable, required</param>
	/// <param name="numPackagesToGet">Number of packages to get, if given, otherwise gets all packages.</param>
	/// <param name="preference">Preference. For example: {Undefined, Cheaper, Expensive}</param>
	/// <returns></returns>
	public static List<PurchaseModel> GetDisplayPurchases(Consumable con, int numPackagesToGet, PackagePreference preference=PackagePreference.Undefined){

		var packages = TranslatePackages(con);
		List<PurchaseModel> displayedPackages = new List<PurchaseModel>();
		string message;

		switch (preference) {
				case PackagePreference.LAST_PURCHASE:
				case PackagePreference.Undefined:{
					displayedPackages = PullNearestPackagesFromList(packages, Mathf.Max(App.Player.LastPurchasePrice, minimumPreferredPurchase), numPackagesToGet);
					break;
				}
		}

		if (LogDebug) {
			message = string.Format("GetDisplayPackages({0}, {1}, {2}) returning [", con, numPackagesToGet, preference);
			foreach(PurchaseModel p in displayedPackages) {
				message += p.ToString();
			}
			message += "]";
		}
		return displayedPackages;
	}

	public static PurchaseModel GetNearestPackageToAmount(int credits)
	{
		List<PurchaseModel> packages = TranslatePackages(Consumable.credits);

		//this gets the first whose credit amount is greater than given credits.
		//Assumes Packages are arranged in order from least to most
        PurchaseModel target = packages.FirstOrDefault(p => p.Credits >= credits);
		//failing to get the higher package so now we get the nearest one to the last.
		if(target == null) target = packages.Aggregate((x,y) => System.Math.Abs(decimal.Subtract(x.Credits,credits)) < System.Math.Abs(decimal.Subtract(y.Credits,credits)) ? x : y);

		return target;
	}

	static public PurchaseModel GetNearestPackageBelowAmountWithVIP(decimal credits){
		float vipExtra = DefaultHandler<VipHandler>.Instance.GetPurchasePercentWithoutFirst();
		List<PurchaseModel> packages = TranslatePackages(Consumable.credits);
		PurchaseModel target = null;
		for(int i = packages.Count-1; i >= 0; i--){
			target = packages[i];
			if(credits > target.Credits * (decimal)(1 + vipExtra)){
				break;
			}
		}

		return target;
	}


	public static PurchaseModel GetTargetPackageToPrice(Consumable consumable, float priceTarget)
	{
		var packages = TranslatePackages(consumable);
		//Consumable keys are names of the entries in the JSON, so needs to match, we use a package ID as the "Tag"
		foreach(PurchaseModel p in packages) {
			if (p.SalePrice != 0 && priceTarget < p.SalePrice) {
				return p;
			}
		}
		return packages[packages.Count - 1];
	}

	public static float[] GetAvailablePricePoints(Consumable consumable) {
			var packages = TranslatePackages(consumable);
			List<float> pricePoints = new List<float>();

			foreach(PurchaseModel p in packages) {
					if (p.SalePrice > 0) {
							pricePoints.Add(p.SalePrice);
					}
			}
			return pricePoints.ToArray();
	}

		public static PurchaseModel GetNextNearestPricedPackage(Consumable type, PurchaseModel current, bool cheaper = false) {
				List<PurchaseModel> packages = TranslatePackages(type).OrderBy(x => x.SalePrice).ToList();
				var index = packages.FindIndex(x => x.SalePrice == current.SalePrice);
				if (index == -1) {
						return null;
				}

				index += cheaper ? -1 : 1;
				if (index < 0 || index >= packages.Count) {
						return null;
				}
				return packages[index];
		}

		public static List<PurchaseModel> GetNearestPackagesToPrice(Consumable consumable, float priceTarget, int numToReturn = 1)
		{
			return PullNearestPackagesFromList(TranslatePackages(consumable), priceTarget, numToReturn, false);
		}

		private static List<PurchaseModel> PullNearestPackagesFromList(List<PurchaseModel> packageCollection, float priceTarget, int numToDisplay, bool preferredIsCheapestPackage = false)
		{
			PurchaseModel p;
			int index;
			int maxToDisplay;

			p = packageCollection.FirstOrDefault(e => e.SalePrice >= priceTarget);

			if(p == null) 
			{
				p = packageCollection.Aggregate((x,y) => Mathf.Abs(x.SalePrice - priceTarget) < Mathf.Abs(y.SalePrice - priceTarget) ? x : y);
			}

			index = packageCollection.IndexOf(p);
			maxToDisplay = index + (numToDisplay / 2);
			int minToDisplay = index - (numToDisplay / 2);

			if (preferredIsCheapestPackage) {
				maxToDisplay = index + numToDisplay;
				minToDisplay = index;
			}

			if (numToDisplay < packageCollection.Count) {
				while (minToDisplay < 0) {
					minToDisplay++;
					maxToDisplay++;
				}
				while (maxToDisplay > packageCollection.Count) {
					minToDisplay--;
					maxToDisplay--;
				}
				var packagesToDisplay = packageCollection.GetRange(minToDisplay, numToDisplay);
				if (packagesToDisplay.Contains(p)) {
					packagesToDisplay.RemoveAt(packagesToDisplay.IndexOf(p));
					packagesToDisplay.Add(p);
				}
				
				return packagesToDisplay;
			}

			return packageCollection;
		}

	/// <summary>
	/// Calulates and shows the purchase receipt
	/// </summary>
	/// <param name="purchased">Purchase.</param>
	protected void DisplayReceipts(PurchaseModel purchased)
	{
		if (!purchased.ClubsApplied && !purchased.VipApplied || purchased.EasyAmountsValidCount() > 1) {
			StoreViewUI.GetInstance().ShowReceipts(purchased);
		} else {
			StoreViewUI.GetInstance().ShowConsolidatedReceipts(purchased);
		}
		if (purchased.ContainsInstruction(PurchaseCommands.Show_Remove_Ads_Message))
		{
			StoreViewUI.Instance.ShowNotification("remove_ads_thank_you", PromptType.OK, true);
		}
		StoreViewUI.Instance.ShowPharaohsIdolBonusReceipt();
		if(App.Configuration.storeConfig.scratchCardEnabled && purchased.ScratchCardAmount > 0)
			StoreViewUI.GetInstance().ShowScratchCard(purchased, purchased.TypeOfScratchcard);
	}

	/// <summary>
	/// Gets the packages based on the passed StoreMode
	/// </summary>
	/// <returns>The packages.</returns>
	/// <param name="c">Store Mode</param>
	public static List<PurchaseModel> TranslatePackages(Consumable c)
	{
		var packages = PackagesManager.GetPackages(c.ToString());

		var pamOut = new List<PurchaseModel>();
		foreach(JsonDictionary jPack in packages)
		{
			var pm = new PurchaseModel(jPack);
			pamOut.Add(pm);
		}

		return pamOut;
	}

	/// <summary>
	/// Handler for closing the store
	/// </summary>
	public void HandleStoreClose() {
		if(NotificationCenter.DefaultCenter == null){
			D.LogClientError("CS","default", null,"NotificationCenter.DefaultCenter is null on store close. This is not cool.");
			return;
		}
		NotificationCenter.DefaultCenter.PostNotification(this, "OnStoreClose");

		if (MonoSingleton<SaleWindowManager>.Instance == null) {
			return;
		}

		if (lastPurchase == null) {
			return;
		}
		
		if (lastPurchase.ContainsInstruction(PurchaseCommands.Process_Sale)) {
			MonoSingleton<SaleWindowManager>.Instance.OnStoreClose(lastPurchase);
		}
	}
}
