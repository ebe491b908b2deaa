// One in-app purchase: the package bought (id, type, prices, scale), what it rewards and what the
// handlers added to it (VIP, clubs, sale, scratch card), and instructions for the code that completes it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using pririto.storage;

public class PurchaseModel
{
	// Purchase kinds as the sale code names them.
	public static class PurchaseTypes
	{
		public const Consumable ProductId = Consumable.credits;
	}

	private readonly Dictionary<string, decimal> rewards = new Dictionary<string, decimal>();
	private readonly List<PurchaseCommands> instructions = new List<PurchaseCommands>();
	private readonly List<ConsumableAmountPair> syntheticAmounts = new List<ConsumableAmountPair>();

	public string Id { get; set; }
	public Consumable PurchaseType { get; set; }
	public TrackerPurchasePoints TrackerPurchasePoint { get; set; }
	public SaleType SaleType { get; set; }
	// 1 when the store's default button was bought, 0 for another button, -1 when not bought from a store tab.
	public int DefaultPackage { get; set; }
	public float SalePrice { get; set; }
	public float TargetSalePrice { get; set; }
	public string LocalPrice { get; set; }
	public bool IsSale { get; set; }
	// Position of the package in its list, from 1; picks the icon size.
	public int PurchaseScale { get; set; }
	// The package's own amount (credits, or the quantity of a special package).
	public decimal Amount { get; set; }
	public string ExtraInfo { get; set; }
	public string LTOModifier { get; set; }

	public bool VipApplied { get; set; }
	public int VipLevel { get; set; }
	public int VipContribution { get; set; }
	public decimal VipAddedCredits { get; set; }
	public int VipFriendsGiftAmount { get; set; }
	public bool ClubsApplied { get; set; }
	public int ClubsContribution { get; set; }

	public decimal ScratchCardAmount { get; set; }
	public ScratchCardType TypeOfScratchcard { get; set; }

	public PurchaseModel()
	{
		DefaultPackage = -1;
		PurchaseScale = 1;
		LocalPrice = string.Empty;
		TrackerPurchasePoint = TrackerPurchasePoints.None;
		SaleType = SaleType.SLC_default_saletype;
	}

	// A model of a store package as PackagesManager lists it.
	public PurchaseModel(JsonDictionary package) : this()
	{
		if (package == null)
		{
			return;
		}
		Id = package.getString("id", string.Empty);
		PurchaseType = TypeFromId(Id);
		SalePrice = package.getFloat(PackagesManager.PRICE, package.getFloat("price", 0f));
		IsSale = package.getBool("on_sale", false);
		PurchaseScale = ScaleFromId(Id);
		string shown = package.getString("regular_price", string.Empty);
		LocalPrice = FormatPrice(SalePrice);
		if (!string.IsNullOrEmpty(shown) && !IsSale)
		{
			float storePrice;
			LocalPrice = float.TryParse(shown, NumberStyles.Any, CultureInfo.InvariantCulture, out storePrice) ? FormatPrice(storePrice) : shown;
		}
		decimal credits = package.getDecimal(PackagesManager.CREDITS, 0m);
		if (credits != 0)
		{
			Amount = credits;
			AddReward(PackagesManager.CREDITS, credits);
		}
		else
		{
			Amount = package.getDecimal("quantity", 0m);
		}
	}

	public decimal Credits
	{
		get
		{
			decimal credits;
			return rewards.TryGetValue(PackagesManager.CREDITS, out credits) ? credits : 0m;
		}
	}

	public void AddReward(string consumable, decimal amount)
	{
		decimal current;
		rewards.TryGetValue(consumable, out current);
		rewards[consumable] = current + amount;
	}

	public void AddInstruction(PurchaseCommands command)
	{
		if (!instructions.Contains(command))
		{
			instructions.Add(command);
		}
	}

	public bool ContainsInstruction(PurchaseCommands command)
	{
		return instructions.Contains(command);
	}

	// Receipt lines added by handlers beside the rewards (event tickets, for instance).
	public List<ConsumableAmountPair> SyntheticAmountsList
	{
		get { return syntheticAmounts; }
	}

	// One receipt line per reward, then the synthetic lines.
	public List<ConsumableAmountPair> EasyAmountsList
	{
		get
		{
			List<ConsumableAmountPair> list = new List<ConsumableAmountPair>();
			foreach (KeyValuePair<string, decimal> reward in rewards)
			{
				Consumable consumable;
				if (Enum.TryParse<Consumable>(reward.Key, out consumable))
				{
					list.Add(new ConsumableAmountPair(consumable, reward.Value, PurchaseScale, ReceiptType.PURCHASE));
				}
			}
			list.AddRange(syntheticAmounts);
			return list;
		}
	}

	public bool EasyAmountsListIsEmpty()
	{
		return EasyAmountsList.Count == 0;
	}

	public int EasyAmountsValidCount()
	{
		int count = 0;
		foreach (ConsumableAmountPair pair in EasyAmountsList)
		{
			if (pair.Value != 0)
			{
				count++;
			}
		}
		return count;
	}

	public ConsumableAmountPair FirstNonZeroEasyAmount()
	{
		foreach (ConsumableAmountPair pair in EasyAmountsList)
		{
			if (pair.Value != 0)
			{
				return pair;
			}
		}
		return null;
	}

	// Fills what a model made from an id alone lacks, from the package of the same id.
	internal void CompleteFrom(JsonDictionary package)
	{
		if (package == null)
		{
			return;
		}
		PurchaseModel listed = new PurchaseModel(package);
		PurchaseType = listed.PurchaseType;
		if (SalePrice == 0f)
		{
			SalePrice = listed.SalePrice;
		}
		if (string.IsNullOrEmpty(LocalPrice))
		{
			LocalPrice = listed.LocalPrice;
		}
		IsSale = listed.IsSale;
		PurchaseScale = listed.PurchaseScale;
		Amount = listed.Amount;
		foreach (KeyValuePair<string, decimal> reward in listed.rewards)
		{
			AddReward(reward.Key, reward.Value);
		}
	}

	// The kind of package an id names: credit packs, sales, the subscription, else special.
	private static Consumable TypeFromId(string id)
	{
		if (id.Contains(PackagesManager.CREDITS))
		{
			return Consumable.credits;
		}
		if (id.Contains(PackagesManager.SALE))
		{
			return Consumable.sale;
		}
		if (id.Contains("subscription"))
		{
			return Consumable.subscription;
		}
		return Consumable.special;
	}

	private static int ScaleFromId(string id)
	{
		int end = id.Length;
		int start = end;
		while (start > 0 && char.IsDigit(id[start - 1]))
		{
			start--;
		}
		int scale;
		return start < end && int.TryParse(id.Substring(start, end - start), out scale) ? scale : 1;
	}

	private static string FormatPrice(float price)
	{
		return "$" + price.ToString("0.00", CultureInfo.InvariantCulture);
	}

	public override string ToString()
	{
		StringBuilder sb = new StringBuilder();
		sb.Append("[PurchaseModel ").Append(Id).Append(" type ").Append(PurchaseType).Append(" price ").Append(SalePrice.ToString(CultureInfo.InvariantCulture));
		foreach (KeyValuePair<string, decimal> reward in rewards)
		{
			sb.Append(' ').Append(reward.Key).Append('=').Append(reward.Value);
		}
		if (instructions.Count > 0)
		{
			sb.Append(" instructions ").Append(string.Join(",", instructions));
		}
		return sb.Append(']').ToString();
	}
}
