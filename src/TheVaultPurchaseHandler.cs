using UnityEngine;
using System.Collections.Generic;

public class TheVaultPurchaseHandler : SpecialPurchaseHandler
{
	public override string PackageId { 
		get { return "slots_vault1"; } 
	}

	public override bool CanHandlePurchase (string id)
	{
		// Ids without "vault" are refused before the package list is read.
		if (!id.Contains("vault"))
			return false;

		List<Dictionary<string, object>> vaultPackages = TheVaultController.VaultEconomyPackages;
		foreach (Dictionary<string, object> dic in vaultPackages)
		{
			if (id.Contains(dic["id"].ToString()))
				return true;
		}

		return false;
	}
	
	public override void HandlePurchase (ref PurchaseModel purchased)
	{
		//pay out...
		decimal prize = MonoSingletonSelfGenerating<TheVaultController>.Instance.GetVaultPrize();
		App.Player.AddCredits(prize);
		purchased.AddReward("credits", prize);
		// The vault pays only its own prize: no VIP bonus, and the purchase does not feed the
		// vault.
		purchased.AddInstruction(PurchaseCommands.Do_Not_Add_VIP_Bonus);
		purchased.AddInstruction(PurchaseCommands.Do_Not_Add_To_Vault);

		//make sure the sale price reflects the loot...
		purchased.SalePrice = MonoSingletonSelfGenerating<TheVaultController>.Instance.GetVaultPurchasePrice();
       
		// Clearing the flag lets reminders and vault resets run again after the payout.
		MonoSingletonSelfGenerating<TheVaultController>.Instance.PurchaseInProgress = false; // in case they pop out and cancel/clear the purchase
	}
	
	public override void HandlePurchaseFailed()
	{
		MonoSingletonSelfGenerating<TheVaultController>.Instance.PurchaseInProgress = false; // in case they pop out, cancel/clear the purchase
		base.HandlePurchaseFailed();
	}
    
	//start the purchase.
	public static void Purchase()
	{
		// A second press while a purchase is open is ignored; the flag only clears on success or
		// failure.
		if (MonoSingletonSelfGenerating<TheVaultController>.Instance.PurchaseInProgress)
			return;// they pressed it again, but the purchase was in progress...
		
		MonoSingletonSelfGenerating<TheVaultController>.Instance.PurchaseInProgress = true;
		
		string vaultpackage = MonoSingletonSelfGenerating<TheVaultController>.Instance.GetVaultPurchaseId();
		
		PurchaseProxy.Purchase(vaultpackage);
	}
}
