/*
 * Escalating bonus sale with a 50% first bonus that rises by 25% per purchase. The sale counts as
 * complete after seven purchases.
 */
using UnityEngine;
using MiniJSON;
using pririto.storage;


public class StPatrickSaleHandler : ThanksGivingSaleHandler
{
	public StPatrickSaleHandler () : base()
	{
		initialPercentageBonus = 0.5m;
		incrementalPercentageBonus = 0.25m;
	}

	public const int MaxPurchaseLevel = 7;

	public override void ProcessPurchase (ref PurchaseModel currentPurchase)
	{
		base.ProcessPurchase (ref currentPurchase);
		
		// Completion is checked after the base has raised the level, and once it is set, the base
		// ProcessCurrentSale hides the sale.
		saleCompleted = currentPurchaseLevel >= MaxPurchaseLevel;

		if (!saleCompleted)
		{
			currentPurchase.AddInstruction(PurchaseCommands.Show_Sale_After_Store);
		}

	}

	protected override void Decode(JsonDictionary decoded)
	{
		base.Decode (decoded);
		saleCompleted = currentPurchaseLevel >= MaxPurchaseLevel;
	}

	public override void ResetSale ()
	{
		base.ResetSale ();
		saleCompleted = false;
		currentPurchaseLevel = 0;
	}
}
