/*
 * Shows one timed perk as a tile: icon, a title laid out on one or two labels, a countdown and a
 * sale button. refresh decides whether the tile is shown at all, sets the title and icon, and
 * chooses the VIP-only or active label. UpdateUITimedSale then switches the tile between its
 * active look and its greyed look. UpdateLogic polls TimedSalesHandler and redraws only when the
 * active state flips, while updating the countdown text on every call where the perk is active.
 * The static helpers map a SaleType to localized titles, perk names and icon sprite names, so
 * other code can use them without an instance.
 */
using UnityEngine;

public class LimitedTimePerksDisplay : FrameSkipper {

	#region const member

	/// <summary>
	/// Each part is two-digit padded; hours is not capped at 24 because UpdateLogic folds days into
	/// it.
	/// </summary>
	private const string timeFormat = "{0:00}:{1:00}:{2:00}";

	#endregion

	#region public member
	
	/// <summary>
	/// When true, refresh keeps the tile visible even if SalesHandler says the game does not allow
	/// this sale type.
	/// </summary>
	public bool isActive;
	/// <summary>
	/// The type shown when no TimedSale object is assigned; currentPerkType falls back to it.
	/// </summary>
	public SaleType nonActiveSaleType;
	private TimedSale _currentPerk;


	#endregion

	#region serializeable fields
	
	[SerializeField]
	private UILabel titleSingleLabel;
	
	[SerializeField]
	private UILabel titleTopSmallLabel;
	
	[SerializeField]
	private UILabel titleBottomBigLabel;

	[SerializeField]
	private UILabel titleTopBigLabel;

	[SerializeField]
	private UILabel titleBottomSmallLabel;

	[SerializeField]
	private UILabel timeLabel;	

	[SerializeField]
	private UILabel activeLabel;

	[SerializeField]
	private UILabel vipOnlyLabel;

	public GameObject timeGroup;
	public UILabel priceLabel;
	[SerializeField]
	public GameObject saleButton;

	[SerializeField]
	private GameObject enableGroup;

	[SerializeField]
	private GameObject disableGroup;

	public UISprite iconSprite;

	public Color greyTextColor, greyOutlineColor, originalTextColor, originalOutlineColor;

	#endregion

	/// <summary>
	/// Indexed by position in the order TimedSale1 to TimedSale10; getIconName and
	/// UpdateTitleAndIcon both depend on this order. "jackpot_trim" serves types 1 and 7, and
	/// "trophyPerk" serves types 2 and 10.
	/// </summary>
	static string[] spriteNames = 
	{
		"jackpot_trim",
		"trophyPerk",
		"card",
		"coin",
		"Lock_open",
		"vipBadgePerk",
		"jackpot_trim",
		"xpPerk",
		"crownPerk",
		"trophyPerk"
	};

	/// <summary>
	/// Built lazily on first use from the five title labels.
	/// </summary>
	private UILabel[] titleLabels;
	private bool isTimedSaleActive;

	/// <summary>
	/// When true, the tile never takes the active look, and the VIP-only label is not used even for
	/// VIP perks.
	/// </summary>
	public bool isNonVipDuplicate;

	public TimedSale currentPerk
	{
		get { return _currentPerk; }
		set { _currentPerk = value; }
	}

	public SaleType currentPerkType
	{
		get { return _currentPerk != null ? _currentPerk.saleType : nonActiveSaleType; }
	}

	public void refresh()
	{
		// A disallowed sale hides the whole GameObject unless isActive forces it on; nothing else
		// is updated in that case.
		if(!SalesHandler.GameAllowsSale(currentPerkType) && !isActive)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		UpdateTitleAndIcon(currentPerkType, iconSprite, titleTopSmallLabel, titleBottomSmallLabel, titleTopBigLabel, titleBottomBigLabel, titleSingleLabel);

		// A VIP perk on a tile that is not a non-VIP duplicate shows the VIP-only label in place
		// of the active label and hides the sale button.
		if (isNonVipDuplicate == false && currentPerk != null && currentPerk.isVipPerk)
		{
			activeLabel.enabled = false;
			vipOnlyLabel.enabled = true;
			saleButton.gameObject.SetActive(false);
		}
		else
		{
			activeLabel.enabled = true;
			vipOnlyLabel.enabled = false;

			saleButton.gameObject.SetActive(true);
		}

		// A TimedSale object is checked directly when assigned; otherwise the handler is asked
		// about the fallback type alone.
		if (currentPerk != null)
		{
			isTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerk);
		}
		else
		{
			isTimedSaleActive = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerkType);
		}

		// This overrides the sale button state chosen above: an inactive perk always hides the
		// button.
		UpdateUITimedSale();
	}
	private enum LabelAction {
		Reset,
		SetEnable,
		SetEnableStyle,
		SetDisableStyle
	}

	private void setTitleUILabels(LabelAction action) {
		// Null labels are skipped, so a tile may leave any of the five unassigned.
		if(titleLabels == null) titleLabels = new UILabel[]{titleSingleLabel, titleTopSmallLabel, titleBottomBigLabel, titleTopBigLabel, titleBottomSmallLabel};
		for(int i = 0; i < titleLabels.Length; i++) {
			if(titleLabels[i] != null) {
				switch(action) {
				case LabelAction.Reset:
					titleLabels[i].text = string.Empty;
					break;
				case LabelAction.SetEnable:
					// A label stays active only if it has text, which hides the unused slots of
					// the one-line or two-line layout.
					titleLabels[i].gameObject.SetActive(titleLabels[i].text != string.Empty);
					break;
				case LabelAction.SetEnableStyle:
					titleLabels[i].color = originalTextColor;
					titleLabels[i].effectColor = originalOutlineColor;
					break;
				case LabelAction.SetDisableStyle:
					titleLabels[i].color = greyTextColor;
					titleLabels[i].effectColor = greyOutlineColor;
					break;
				}
			}
		}
	}
	private void UpdateUITimedSale()
	{		
		// Active only when the perk is running and the tile is not a non-VIP duplicate; both the
		// button rule and the colours follow from this.
		if(isNonVipDuplicate == false && isTimedSaleActive) {

			timeGroup.SetActive(true);

			if(currentPerk != null && currentPerk.isVipPerk) {
				saleButton.SetActive(false);
			} else {
				saleButton.SetActive(true);
			}

			enableGroup.SetActive(true);
			disableGroup.SetActive(false);

			iconSprite.color = originalTextColor;
			setTitleUILabels(LabelAction.SetEnableStyle);
		}
		else{
			timeGroup.SetActive(false);
			saleButton.SetActive(false);
			enableGroup.SetActive(false);
			disableGroup.SetActive(true);

			// The icon borrows the grey text colour, so the icon and titles dim together.
			iconSprite.color = greyTextColor;
			setTitleUILabels(LabelAction.SetDisableStyle);
		}
	}

	protected override void UpdateLogic()
	{
		bool active = false;
		if(currentPerk != null) {
			// isNonVipDuplicate is folded in here, so a duplicate tile never counts as active.
			active = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerk) && !isNonVipDuplicate;
		}
		else active = TimedSalesHandler.Instance.IsTimedSaleActive(currentPerkType) && !isNonVipDuplicate;
		// The group and colour switch runs only when the state changes, not on every call.
		if(isTimedSaleActive != active)
		{
			isTimedSaleActive = active;
			UpdateUITimedSale();
		}

		if(isTimedSaleActive)
		{
			var timeSpan  = currentPerk != null ? TimedSalesHandler.Instance.GetRemainingTimeForLTO(currentPerk) : TimedSalesHandler.Instance.GetRemainingTimeForLTO(currentPerkType);
			// Days are folded into hours, for example 1 day, 2 h, 3 min, 4 s gives "26:03:04".
			timeLabel.text = string.Format(timeFormat, timeSpan.Hours + (timeSpan.Days * 24), timeSpan.Minutes, timeSpan.Seconds);
		}
	}

	/**
	 * \return None
	 * \param Void
	 * \brief This function shows the sale window for the current perk type.
	 **/
	public void ExtendTiming()
	{
		// Does nothing when no SaleWindowManager instance exists.
		if(MonoSingleton<SaleWindowManager>.Instance != null)
			MonoSingleton<SaleWindowManager>.Instance.SetSaleAndShow(currentPerkType, false, 110);
	}

	/// <summary>
	/// Two-line titles joined with "\n". Unknown types log a warning and return "NA".
	/// </summary>
	public static string getTitle(SaleType type)
	{
		switch(type)
		{
			case SaleType.TimedSale1_Jackpot:
				return Localization.Localize("unlock_the_upper", "UNLOCK THE", false) + "\n" + Localization.Localize("5x_jackpot_upper", "5X JACKPOT", false);
			case SaleType.TimedSale2_Tournament:
				return Localization.Localize("50_off_tournament_entry_linebreak_upper", "50% OFF\nTOURNAMENT ENTRY", false);
			case SaleType.TimedSale3_DoubleUp:
				return Localization.Localize("2nd_chance_double", "2ND CHANCE\nDOUBLE UP", false);
			case SaleType.TimedSale4_Respin:
				return Localization.Localize("respin_upper") + "\n" + Localization.Localize("your_free_spin_lower", "YOUR FREE SPIN!", false).ToUpper();
			case SaleType.TimedSale5_UnlockMachines:
				return Localization.Localize("unlock_all_upper", "UNLOCK ALL", false) + "\n" + Localization.Localize("machines_upper", "MACHINES", false);
			case SaleType.TimedSale6_VipFastTrack:
				return Localization.Localize("vip_fast_track_linebreak_upper", "THE VIP\nFAST TRACK", false);
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				return Localization.Localize("2X_chance", "2X CHANCE", false) + "\n" + Localization.Localize("to_win_jackpot", "TO WIN JACKPOT", false);
			case SaleType.TimedSale8_2xXP:
				return Localization.Localize("2x_XP", "2X XP", false).ToUpper();
			case SaleType.TimedSale9_2xQueensFavorWinning:
				return Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_03"), "2X HOUSE\nPRIZE WINNINGS", false);
			case SaleType.TimedSale10_2xTournamentWinning:
				return Localization.Localize("2x_tournament", "2X TOURNAMENT", false) + "\n" + Localization.Localize("winnings_caps", "WINNINGS", false);
			default:
				Debug.LogWarning("Unhandled SaleType <" + type + ">");
				return "NA";
		}
	}

	/// <summary>
	/// Single-line perk names; the two-part ones are joined with a space where getTitle uses a line
	/// break. Unknown types return "NA".
	/// </summary>
	public static string getPerkName(SaleType type)
	{
		switch(type)
		{
			case SaleType.TimedSale1_Jackpot:
				return Localization.Localize("5x_Jackpot_win", "5X JACKPOT", false);
			case SaleType.TimedSale2_Tournament:
				return Localization.Localize("50_off_tournament_entry_linebreak_upper", "50% OFF\nTOURNAMENT ENTRY", false);
			case SaleType.TimedSale3_DoubleUp:
				return Localization.Localize("2nd_chance_double_up_lower");
			case SaleType.TimedSale4_Respin:
				return Localization.Localize("respin_free_spin");
			case SaleType.TimedSale5_UnlockMachines:
				return Localization.Localize("unlock_all_upper", "UNLOCK ALL", false) + " " + Localization.Localize("machines_upper", "MACHINES", false);
			case SaleType.TimedSale6_VipFastTrack:
				return Localization.Localize("vip_fast_track");
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				return Localization.Localize("2x_jackpot_chance");
			case SaleType.TimedSale8_2xXP:
				return Localization.Localize("2x_XP", "2X XP", false);
			case SaleType.TimedSale9_2xQueensFavorWinning:
				return Localization.Localize("2x_House_Prize_Winnings", "2X HOUSE PRIZE WINNINGS", false);
			case SaleType.TimedSale10_2xTournamentWinning:
				return Localization.Localize("2x_tournament", "2X TOURNAMENT", false) + " " + Localization.Localize("winnings_caps", "WINNINGS", false);
			default:
				Debug.LogWarning("Unhandled SaleType <" + type + ">");
				return "NA";
		}
	}

	public static string getIconName(SaleType type)
	{
		switch(type)
		{
			case SaleType.TimedSale1_Jackpot:
				return spriteNames[0];
			case SaleType.TimedSale2_Tournament:
				return spriteNames[1];
			case SaleType.TimedSale3_DoubleUp:
				return spriteNames[2];
			case SaleType.TimedSale4_Respin:
				return spriteNames[3];
			case SaleType.TimedSale5_UnlockMachines:
				return spriteNames[4];
			case SaleType.TimedSale6_VipFastTrack:
				return spriteNames[5];
			case SaleType.TimedSale7_2xChanceToWinJackpot:
				return spriteNames[6];
			case SaleType.TimedSale8_2xXP:
				return spriteNames[7];
			case SaleType.TimedSale9_2xQueensFavorWinning:
				return spriteNames[8];
			case SaleType.TimedSale10_2xTournamentWinning:
				return spriteNames[9];
			default:
				Debug.LogWarning("Unhandled SaleType <" + type + ">");
				return "NA";
		}
	}

	/// <summary>
	/// Each type fills either the single label or one top/bottom pair in which one line is small
	/// and the other big. Every label is assigned on every call, so text left from an earlier type
	/// is cleared to empty. An unknown type clears all labels and leaves the sprite name unchanged.
	/// No argument may be null, because each one is used without a check.
	/// </summary>
	public static void UpdateTitleAndIcon(SaleType type, UISprite sprite, UILabel topSmall, UILabel bottomSmall, UILabel topBig, UILabel bottomBig, UILabel single)
	{
		string typeSingle = string.Empty;
		string typeTopSmall = string.Empty;
		string typeBottomSmall = string.Empty;
		string typeTopBig = string.Empty;
		string typeBottomBig = string.Empty;

		switch (type)
		{
		case SaleType.TimedSale1_Jackpot:
			typeSingle = Localization.Localize("5x_jackpot_upper");//"5x JACKPOT!";
			sprite.spriteName = spriteNames[0];
			break;
		case SaleType.TimedSale2_Tournament:
			typeTopSmall = Localization.Localize("tournaments_upper");//"TOURNAMENTS";
			typeBottomBig = Localization.Localize("50%");//"50% OFF";
			sprite.spriteName = spriteNames[1];
			break;
		case SaleType.TimedSale3_DoubleUp:
			typeTopSmall = Localization.Localize("2nd_chance_upper");//"2nd CHANCE";
			typeBottomBig = Localization.Localize("DOUBLE_UP");//"DOUBLE UP";
			sprite.spriteName = spriteNames[2];
			break;
		case SaleType.TimedSale4_Respin:
			typeTopBig = Localization.Localize("respin_upper");//"RESPIN";
			typeBottomSmall = Localization.Localize("free_spins_upper");//"FREE SPINS";
			sprite.spriteName = spriteNames[3];
			break;
		case SaleType.TimedSale5_UnlockMachines:
			typeTopSmall = Localization.Localize("unlock_all_upper");//"UNLOCK ALL";
			typeBottomBig = Localization.Localize("machines_upper");//"MACHINES";
			sprite.spriteName = spriteNames[4];
			break;
		case SaleType.TimedSale6_VipFastTrack:
			typeSingle = Localization.Localize("2x_vip_points", "2X VIP POINTS", false);
			sprite.spriteName = spriteNames[5];
			break;
		case SaleType.TimedSale7_2xChanceToWinJackpot:
			typeTopSmall = Localization.Localize("2X_chance", "2X CHANCE", false);
			typeBottomBig = Localization.Localize("to_win_jackpot", "TO WIN JACKPOT", false);
			sprite.spriteName = spriteNames[6];
			break;
		case SaleType.TimedSale8_2xXP:
			typeSingle = Localization.Localize("2x_XP", "2X XP", false).ToUpper();
			sprite.spriteName = spriteNames[7];
			break;
		case SaleType.TimedSale9_2xQueensFavorWinning:
			typeTopBig = Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_01"), "2X HOUSE", false);
			typeBottomSmall = Localization.Localize(QueensFavorManager.GetLocalizationKey("Title_Line_02"), "PRIZE", false);
			sprite.spriteName = spriteNames[8];
			break;
		case SaleType.TimedSale10_2xTournamentWinning:
			typeTopSmall = Localization.Localize("2x_tournament", "2X TOURNAMENT", false);
			typeBottomBig = Localization.Localize("winnings", "WINNINGS", false).ToUpper();
			sprite.spriteName = spriteNames[9];
			break;
		default:
			Debug.LogWarning("Unhandled SaleType <" + type + ">");
			break;
		}

		single.text = typeSingle;
		topSmall.text = typeTopSmall;
		bottomSmall.text = typeBottomSmall;
		topBig.text = typeTopBig;
		bottomBig.text = typeBottomBig;
		// Resizes the sprite to the source size of the newly assigned sprite.
		sprite.MakePixelPerfect();
	}
}
