/*
 * Drives the receipt window shown after a store purchase. PrepReceipt must run first: it captures
 * club contribution, VIP points and VIP level. ShowReceipt then stores the purchase, fills the
 * tickers and registers the window with StoreWindowManager. When the object becomes active,
 * OnEnable starts a coroutine that shows the item receipt and ticks the club and VIP counters from
 * the captured values toward their new totals. The collect button ticks the amounts to zero,
 * schedules a player-stats refresh and flies particles to a target. It then deactivates the
 * window, and that clears the prepped flag so the next purchase must be prepped again.
 */
using System.Collections.Generic;
using UnityEngine;

public class StoreReceiptConsolidated : MonoBehaviour
{
	/// <summary>
	/// Maps a purchase type to the consumable whose texture picks the particle material on collect.
	/// Special and sale purchases borrow the credits entry, and types missing from the map play no
	/// purchase particles.
	/// </summary>
	private Dictionary<Consumable, Consumable> tinyTexturesForPurchases = new Dictionary<Consumable, Consumable>
	{
		{
			Consumable.credits,
			Consumable.credits
		},
		{
			Consumable.special_ticket_01,
			Consumable.special_ticket_01
		},
		{
			Consumable.special_ticket_02,
			Consumable.special_ticket_02
		},
		{
			Consumable.special,
			Consumable.credits
		},
		{
			Consumable.sale,
			Consumable.credits
		}
	};

	[SerializeField]
	private StoreReceiptDisplay storeReceiptDisplay;

	[SerializeField]
	private TickUpLabel mainValueGainedTicker;

	[SerializeField]
	private TickUpLabel rebuyBonusValueGainedTicker;

	[SerializeField]
	private UIGrid valueDisplayGrid;

	[SerializeField]
	private ParticleSystem purchasedParticleSystem;

	[SerializeField]
	private ParticleAttraction particleAttraction;

	[SerializeField]
	private Transform phonyTicketAnchor;

	[SerializeField]
	private UIButton collectButton;

	[SerializeField]
	private GameObject clubPointsGainedDisplay;

	[SerializeField]
	private TickUpLabel clubPointsGained;

	[SerializeField]
	private ParticleSystem clubPointsParticleSystem;

	[SerializeField]
	private GameObject clubPointCollectGlow;

	[SerializeField]
	private TickUpLabel totalClubPoints;

	/// <summary>
	/// Club contribution read in PrepReceipt and used as the starting point when the club total
	/// ticks up.
	/// </summary>
	private decimal prePurchaseClubPoints;

	[SerializeField]
	private GameObject vipPointsGainedDisplay;

	[SerializeField]
	private TickUpLabel vipPointsGained;

	[SerializeField]
	private TickUpLabel vipPointsTotal;

	[SerializeField]
	private VIPBarDisplay vipBarDisplay;

	[SerializeField]
	private GameObject newVipLevelLabel;

	/// <summary>
	/// Set by PrepReceipt and cleared in OnDisable; OnEnable refuses to show the window while it is
	/// false.
	/// </summary>
	private bool isPrepped;

	private PurchaseModel lastPurchase;

	/// <summary>
	/// VIP level read in PrepReceipt; the new-level label appears only if the level differs at the
	/// end of the display sequence.
	/// </summary>
	private int initialVipLevel;

	private void Awake()
	{
		UIEventListener.Get(collectButton.gameObject).onClick += onCollectButtonClicked;
	}

	public void PrepReceipt()
	{
		// Falls back to zero when there is no club info or member info, so the later tick then
		// starts from zero.
		prePurchaseClubPoints = ((ClubManager.userClubInfo == null || ClubManager.userClubInfo.userMemberInfo == null) ? 0m : ClubManager.userClubInfo.userMemberInfo.contribution);
		totalClubPoints.SetText(prePurchaseClubPoints, "#,##0");
		NGUITools.SetActive(clubPointsGainedDisplay, state: true);
		vipBarDisplay.Initialize();
		vipPointsTotal.SetText((decimal)App.Player.VipPonts, "#,##0");
		initialVipLevel = DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2);
		NGUITools.SetActive(vipPointsGainedDisplay, state: true);
		// Hidden here so that only a level change seen at the end of ShowDisplaysInOrder turns it
		// on.
		NGUITools.SetActive(newVipLevelLabel, state: false);
		collectButton.isEnabled = true;
		isPrepped = true;
	}

	public void ShowReceipt(PurchaseModel purchased)
	{
		lastPurchase = purchased;
		clubPointsGained.SetText((decimal)purchased.ClubsContribution, "#,##0");
		vipPointsGained.SetText((decimal)purchased.VipContribution, "#,##0");
		decimal mainAmountGained = 0m;
		// For special purchases a missing non-zero amount becomes 0, which also hides the main
		// ticker on the next line. Other types read the first non-zero amount directly.
		mainAmountGained = ((purchased.PurchaseType != Consumable.special) ? purchased.FirstNonZeroEasyAmount().Value : ((purchased.FirstNonZeroEasyAmount() != null) ? purchased.FirstNonZeroEasyAmount().Value : 0m));
		mainValueGainedTicker.SetText(mainAmountGained, "#,##0");
		NGUITools.SetActive(mainValueGainedTicker.gameObject, mainAmountGained > 0m);
		// The bonus is the main amount times REBUY_BONUS_MULT, rounded half away from zero; e.g. a
		// product of 500.5 shows as "+501".
		rebuyBonusValueGainedTicker.SetText(System.Math.Round(mainAmountGained * RebuyBonusHandler.REBUY_BONUS_MULT, System.MidpointRounding.AwayFromZero), "+#,##0");
		// Shows the bonus row (the ticker's grandparent object) only when the purchase carries the
		// rebuy-bonus instruction.
		NGUITools.SetActive(rebuyBonusValueGainedTicker.transform.parent.parent.gameObject, purchased.ContainsInstruction(PurchaseCommands.Do_Rebuy_Bonus));
		if (valueDisplayGrid != null)
		{
			// Re-lays out the grid because tickers above may just have been shown or hidden.
			valueDisplayGrid.repositionNow = true;
		}
		// The display sequence itself is started by OnEnable, so it runs once the object becomes
		// active.
		StoreWindowManager.Instance.Add(base.gameObject);
	}

	private void OnEnable()
	{
		// Without PrepReceipt the sequence would run on stale pre-purchase values and a stale
		// lastPurchase.
		if (!isPrepped)
		{
			Debug.LogError("StoreReceiptConsolidated attempting to show without being prepped! Disabling StoreReceiptConsolidated window! (Double-purchase, Related to soft crash on ScratchCard... or someone left this prefab enabled by default)");
			NGUITools.SetActive(base.gameObject, state: false);
		}
		else
		{
			StartCoroutine(ShowDisplaysInOrder(lastPurchase));
		}
	}

	/// <summary>
	/// Timing: the item receipt shows first. After 2.5 s the club particles and glow start. 0.73 s
	/// later the club points tick down while the club total ticks up. After the rest of a 2.5 s
	/// window the VIP points tick and the bar refreshes.
	/// </summary>
	private System.Collections.IEnumerator ShowDisplaysInOrder(PurchaseModel purchased)
	{
		if (purchased.PurchaseType != Consumable.special)
		{
			storeReceiptDisplay.Show(purchased.FirstNonZeroEasyAmount().Key, purchased.FirstNonZeroEasyAmount().Value, 1, ReceiptType.PURCHASE);
		}
		else
		{
			// Special purchases show a texture chosen by purchase id instead of a consumable
			// sprite, and a missing amount shows as 0.
			storeReceiptDisplay.Show(DetermineSpecialTextureByPurchaseID(purchased.Id), (purchased.FirstNonZeroEasyAmount() == null) ? 0m : purchased.FirstNonZeroEasyAmount().Value, 1, ReceiptType.PURCHASE);
		}
		yield return new WaitForSeconds(2.5f);
		if (null != clubPointsParticleSystem)
		{
			clubPointsParticleSystem.Play();
		}
		if (null != clubPointCollectGlow)
		{
			NGUITools.SetActive(clubPointCollectGlow, state: true);
		}
		yield return new WaitForSeconds(0.73f);
		clubPointsGained.TickTo(0m, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
		// The new club total is capped at ClubMember.MAX_DAILY_CONT; e.g. with a cap of 1,000, 900
		// before plus 300 gained ticks to 1,000, not 1,200.
		decimal tickto = ((prePurchaseClubPoints + (decimal)purchased.ClubsContribution > ClubMember.MAX_DAILY_CONT) ? ClubMember.MAX_DAILY_CONT : (prePurchaseClubPoints + (decimal)purchased.ClubsContribution));
		totalClubPoints.TickTo(tickto, "#,##0", TickUpLabel.TickOptions.TickTo);
		yield return new WaitForSeconds(clubPointsGained.Duration);
		NGUITools.SetActive(clubPointsGainedDisplay, state: false);
		// Together with the previous wait this makes 2.5 s from the start of the club tick,
		// whatever the tick duration.
		yield return new WaitForSeconds(2.5f - clubPointsGained.Duration);
		if (null != clubPointCollectGlow)
		{
			NGUITools.SetActive(clubPointCollectGlow, state: false);
		}
		vipPointsGained.TickTo(0m, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
		// Ticks up from the total set in PrepReceipt to the player's current VIP points.
		vipPointsTotal.TickTo((decimal)App.Player.VipPonts, "#,##0", TickUpLabel.TickOptions.TickUpOnly);
		vipBarDisplay.Refresh();
		yield return new WaitForSeconds(vipPointsGained.Duration);
		NGUITools.SetActive(vipPointsGainedDisplay, state: false);
		if (initialVipLevel != DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2))
		{
			NGUITools.SetActive(newVipLevelLabel, state: true);
		}
	}

	private void DelayedUpdatePlayerStats(float delay)
	{
		// Invoke looks the method up by name, so renaming PostUpdatePlayerStats breaks this call
		// without a compile error.
		Invoke("PostUpdatePlayerStats", delay);
	}

	private void PostUpdatePlayerStats()
	{
		MonoSingleton<StoreViewUI>.Instance.UpdateStatView();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	private void onCollectButtonClicked(GameObject sender)
	{
		collectButton.isEnabled = false;
		mainValueGainedTicker.TickTo(0m, "#,##0", TickUpLabel.TickOptions.TickDownOnly);
		rebuyBonusValueGainedTicker.TickTo(0m, "+#,##0", TickUpLabel.TickOptions.TickDownOnly);
		DelayedUpdatePlayerStats(0.7f);
		// With no non-zero amount there is nothing to fly, so the window closes at once.
		if (lastPurchase.FirstNonZeroEasyAmount() == null)
		{
			Disable();
			return;
		}
		switch (lastPurchase.PurchaseType)
		{
		// Ticket purchases send particles to the ticket anchor; all other types fly to the store's
		// stat view.
		case Consumable.special_ticket_01:
		case Consumable.special_ticket_02:
			particleAttraction.endPoint = phonyTicketAnchor;
			break;
		default:
			particleAttraction.endPoint = MonoSingleton<StoreViewUI>.Instance.statView.transform;
			break;
		}
		if ((bool)purchasedParticleSystem && tinyTexturesForPurchases.ContainsKey(lastPurchase.PurchaseType))
		{
			// Uses the ticket material when the mapped consumable's texture name contains
			// "ticket", otherwise the generic particle material.
			if (ItemDisplay.GetTextureName(tinyTexturesForPurchases[lastPurchase.PurchaseType], 1).Contains("ticket"))
			{
				purchasedParticleSystem.renderer.sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetTicketMaterial2D();
			}
			else
			{
				purchasedParticleSystem.renderer.sharedMaterial = App.Configuration.storeConfig.CurrencyTheme.GetParticleMaterial2D();
			}
			purchasedParticleSystem.Play();
		}
		// Closes after the particle system's duration plus one particle lifetime plus 0.35 s, so
		// the last emitted particles can finish.
		Invoke("Disable", purchasedParticleSystem.duration + purchasedParticleSystem.startLifetime + 0.35f);
	}

	private void Disable()
	{
		// Posts the VIP bar update and snaps the local bar before hiding; hiding runs OnDisable,
		// which clears the prepped flag.
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");
		vipBarDisplay.InstantRefresh();
		NGUITools.SetActive(base.gameObject, state: false);
	}

	private void OnDisable()
	{
		isPrepped = false;
	}

	private string DetermineSpecialTextureByPurchaseID(string purchaseID)
	{
		// Ids containing "jackpot1" get a fixed texture name; every other id uses the credits
		// texture.
		if (purchaseID.Contains("jackpot1"))
		{
			return "special_x2jackpot";
		}
		return ItemDisplay.GetTextureName(Consumable.credits, 1);
	}
}
