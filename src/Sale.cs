/*
 * Holds one sale offer's numbers and timing, converts it to and from a flat JSON map of strings,
 * and answers whether it is still valid, timed or seasonal from its sale type and expiration time.
 * Decode and Encode share string keys through EncodeBaseAttributes, which TimedSale reuses before
 * adding its start date, duration and VIP flag. Setting seen to true stamps lastSeen with the
 * current UTC time, while validity and remaining time compare against DateTimeCheat.UtcNow. The
 * classification relies on the numeric order of SaleType: values from FirstSeasonalSale up to but
 * not including TimedSale1_Jackpot are seasonal, and TimedSale1_Jackpot and above are timed.
 */
using System;
using System.Collections.Generic;
using MiniJSON;
using System.Globalization;

public class Sale {
	/// <summary>
	/// Lower bound applied to pricePoint at the end of every Decode call: a decoded 0.99 becomes
	/// 1.99, and a record without minimumPriceToPurchase still ends up with at least this value.
	/// </summary>
	public const float MIN_PRICE_POINT = 1.99f;
	
	private bool _seen;
	public decimal amount { get; set; }
	public DateTime expirationTime { get; set; }
	public SaleType saleType { get; set; }
	public SaleWindowType saleWindowType { get; set; }
	
	/// <summary>
	/// Writing false clears the flag but keeps the old lastSeen; only true refreshes it. Decode
	/// also goes through this setter before it reads lastSeen, so decoding seen=true first stamps
	/// now and a stored lastSeen in the same record then overwrites it.
	/// </summary>
	public bool seen { 
		set {
			_seen = value;
			if(value) {
				lastSeen = DateTime.UtcNow;
			}
		}
		get{ return _seen; }
	}
	public DateTime lastSeen { get; private set; }

	/// <summary>
	/// New sales start with the default window type, and Decode replaces it only when
	/// saleWindowType is present.
	/// </summary>
	public Sale() {
		saleWindowType = SaleWindowType.SLC_default_salewindow;
	}
		
	/// <summary>
	/// Each key is optional and leaves the property untouched when absent, so a partial record
	/// keeps defaults; a present but malformed value throws from Parse, except that a base date that
	/// no longer parses, after a change of culture, is treated as absent.
	/// </summary>
	public virtual void Decode(Dictionary<string, object> decoded){
		if(decoded == null) return;
		DateTime date;
		if(decoded.ContainsKey("amount"))
			amount = decimal.Parse(decoded["amount"].ToString());
		if(decoded.ContainsKey("expirationTime") && DateTime.TryParse(decoded["expirationTime"].ToString(), out date))
			expirationTime = date;
		if(decoded.ContainsKey("saleType"))
			saleType = (SaleType)int.Parse(decoded["saleType"].ToString());
		if(decoded.ContainsKey("seen"))
			seen = bool.Parse(decoded["seen"].ToString());
		if(decoded.ContainsKey("minimumPriceToPurchase"))
			pricePoint = float.Parse(decoded["minimumPriceToPurchase"].ToString(), NumberStyles.Any);
		if(decoded.ContainsKey("packageIndex"))
			packageIndex = int.Parse(decoded["packageIndex"].ToString(), NumberStyles.Any);
		if(decoded.ContainsKey("saleWindowType"))
			saleWindowType = (SaleWindowType)int.Parse(decoded["saleWindowType"].ToString(), NumberStyles.Any);
		if(decoded.ContainsKey("lastSeen") && DateTime.TryParse(decoded["lastSeen"].ToString(), out date))
			lastSeen = date;
		if(decoded.ContainsKey("extraInfo"))
			extraInfo = decoded["extraInfo"].ToString();

		pricePoint = Math.Max(pricePoint, MIN_PRICE_POINT);
	}

	/// <summary>
	/// Dates are written with the default culture format and read back with the current culture, so
	/// a round trip depends on the culture staying the same; Decode treats a base date that no longer
	/// parses as absent.
	/// </summary>
	public virtual string Encode(){
		Dictionary<string,string> encodedDict = EncodeBaseAttributes();
		return Json.Serialize(encodedDict);
	}
	
	/// <summary>
	/// Every value is stored as a string, including numbers and booleans, so Decode parses each one
	/// back through ToString(); enums are written as their integer value. extraInfo is left out
	/// when null or empty, and Decode then leaves the property unchanged.
	/// </summary>
	protected Dictionary<string, string> EncodeBaseAttributes(){
		Dictionary<string,string> encodedDict = new Dictionary<string,string>();
		encodedDict.Add("amount", amount.ToString());
		encodedDict.Add("expirationTime", expirationTime.ToString());
		encodedDict.Add("saleType", ((int)saleType).ToString());
		encodedDict.Add("seen", seen.ToString());
		encodedDict.Add("minimumPriceToPurchase", pricePoint.ToString());
		encodedDict.Add("packageIndex", packageIndex.ToString());
		encodedDict.Add("saleWindowType", ((int)saleWindowType).ToString());
		encodedDict.Add("lastSeen", lastSeen.ToString());
		if(!string.IsNullOrEmpty(extraInfo))
			encodedDict.Add("extraInfo", extraInfo);
		return encodedDict;
	}
	/// <summary>
	/// The checks run in order. A normal_sale is never valid. A non-purchaser reminder needs
	/// SalesHandler.NonBuyer, and game of the week needs the GameOfTheWeek instance to report
	/// available. Any other type, or one that passes those checks, is valid only while
	/// DateTimeCheat.UtcNow is before expirationTime.
	/// </summary>
	public bool Valid {
		get{
			if(saleType == SaleType.normal_sale) return false;
			if(saleType == SaleType.non_purchasers_reminder && 
				!SalesHandler.NonBuyer) return false;
			if(saleType == SaleType.game_of_the_week &&
				!MonoSingletonSelfGenerating<GameOfTheWeek>.Instance.isAvailable) return false;
			return DateTimeCheat.UtcNow < expirationTime; 
		}
	}

	/// <summary>
	/// Negative once expired; SaleWindow shows its expired text when this is zero or less.
	/// </summary>
	public TimeSpan RemainingTime { get { return expirationTime - DateTimeCheat.UtcNow; } }
	public override string ToString (){
		return "saleType: "+saleType+", expirationTime: "+expirationTime.ToLocalTime()+", amount: "+amount+
			" pricePoint "+pricePoint+" packageIndex "+packageIndex;
	}

	/// <summary>
	/// True for any enum value numerically at or above TimedSale1_Jackpot.
	/// </summary>
	public bool IsTimedSale {
		get {
			if ((int)saleType < (int)SaleType.TimedSale1_Jackpot)
				return false;
			return true;
		}
	}

	public float pricePoint { get; set; }
	public int packageIndex { get; set; }
	public string extraInfo { get; set; }

	/// <summary>
	/// Neither Encode nor Decode handles it, so it does not survive a round trip;
	/// SaleWindowManager.Purchase passes it to the purchase call.
	/// </summary>
	public float originalPrice { get; set; }

	public bool IsSeasonalSale {
		get {
			if ((int)saleType >= (int)SaleType.FirstSeasonalSale && (int)saleType < (int)SaleType.TimedSale1_Jackpot)
				return true;
			return false;
		}
	}

	/// <summary>
	/// Lists the timed perk types one by one rather than by enum range, so a new timed type counts
	/// as a perk only when it is added here, whereas IsTimedSale uses the range.
	/// </summary>
	public static bool IsPerkByType(SaleType type) {
		return 
			type == SaleType.TimedSale1_Jackpot 
			|| type == SaleType.TimedSale2_Tournament
				|| type == SaleType.TimedSale3_DoubleUp
				|| type == SaleType.TimedSale4_Respin
				|| type == SaleType.TimedSale5_UnlockMachines
				|| type == SaleType.TimedSale6_VipFastTrack
				|| type == SaleType.TimedSale7_2xChanceToWinJackpot
				|| type == SaleType.TimedSale8_2xXP
				|| type == SaleType.TimedSale9_2xQueensFavorWinning
				|| type == SaleType.TimedSale10_2xTournamentWinning;
	}
}

/// <summary>
/// Ordering uses the remaining active time, which is the start plus the duration, not
/// expirationTime, so the offer that ends soonest compares lowest.
/// </summary>
public class TimedSale : Sale, IComparable<TimedSale>  {
	public TimedSale () {}

	/// <summary>
	/// Starts the active window now; durationInMinutes stays 0 until it is set, so until then the
	/// window has already ended.
	/// </summary>
	public TimedSale(SaleType saleType) {
		this.saleType = saleType;
		startDate = DateTime.UtcNow;
	}

	public DateTime startDate { get; set; }
	public int durationInMinutes { get; set; }
	public bool isVipPerk {get; set;}

	/// <summary>
	/// Base keys are read first. Unlike the base dates, startDate uses DateTime.Parse and throws
	/// when the stored text does not parse.
	/// </summary>
	public override void Decode (Dictionary<string, object> decoded){
		base.Decode (decoded);
		if(decoded == null) return;
		if(decoded.ContainsKey("startDate"))
			startDate = DateTime.Parse(decoded["startDate"].ToString());
		if(decoded.ContainsKey("durationInMinutes"))
			durationInMinutes = int.Parse(decoded["durationInMinutes"].ToString());
		if(decoded.ContainsKey("isVipPerk"))
			isVipPerk = bool.Parse(decoded["isVipPerk"].ToString());
	}

	public override string Encode (){
		Dictionary<string, string> encodedDict = EncodeBaseAttributes();
		encodedDict.Add("durationInMinutes", durationInMinutes.ToString());
		encodedDict.Add("startDate", startDate.ToString());
		encodedDict.Add("isVipPerk", isVipPerk.ToString());
		return Json.Serialize(encodedDict);
	}

	/// <summary>
	/// Returns 0 once the window has passed and otherwise truncates, so 90 seconds left gives 1.
	/// </summary>
	public int GetRemainingTimeInMinutes(){
		if(DateTime.UtcNow > startDate.AddMinutes(durationInMinutes))
			return 0;
		return (int)(startDate.AddMinutes(durationInMinutes) - DateTime.UtcNow).TotalMinutes;
	}

	public TimeSpan GetRemainingActiveTime() {
		return startDate.AddMinutes(durationInMinutes) - DateTime.UtcNow;
	}

	/// <summary>
	/// Needs a timed sale type and a window that is still running, checked against real UTC time
	/// rather than DateTimeCheat. A sale started at 10:00 with 30 minutes is active at 10:29 and
	/// not at 10:31.
	/// </summary>
	public bool LimitedTimeActive(){
		if ((int)saleType < (int)SaleType.TimedSale1_Jackpot)
			return false;
		return DateTime.UtcNow < startDate.AddMinutes(durationInMinutes);
	}
		
	public override string ToString (){
		return base.ToString() + string.Format(", startDate = {0}, durationInMinutes = {1}, pricePont = {2}", 
			startDate, durationInMinutes, pricePoint);
	}

	public int CompareTo(TimedSale compareSale) {
		return GetRemainingActiveTime().CompareTo(compareSale.GetRemainingActiveTime());
	}
}
