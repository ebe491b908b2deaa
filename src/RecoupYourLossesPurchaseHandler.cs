/*
 * Grants a recoup purchase. It claims any purchase id containing one of the currency's recoup
 * package ids and credits the player with the machine losses since the last recoup. It then moves
 * the baseline so the same losses cannot be recouped twice.
 */
using P31RestKit;
using System.Collections.Generic;

	public class RecoupYourLossesPurchaseHandler : SpecialPurchaseHandler
	{
			
		public override string PackageId { 
			get{
				return "slots_recoup1";
			}
		}
		
		public override bool CanHandlePurchase (string id)
		{
			string currency = App.Configuration.storeConfig.purchasePackages[0].Substring(0, App.Configuration.storeConfig.purchasePackages[0].IndexOf("_credits"));
			foreach( Dictionary<string, object> package in PackagesManager.GetRecoupYourLossesPackages(currency) )
			{
				if( id.Contains( package[ "id" ].ToString() ) )
				{
					return true;
				}
			}
			
			return false;
		}
							
		public override void HandlePurchase( ref PurchaseModel purchased )
		{
			decimal credits = SlotsEngine.Instance.totalMachineSessionLosses - SlotsEngine.Instance.totalMachineSessionLossesBeforeRecoup;
			App.Player.AddCredits( credits );
			purchased.AddReward( "credits", credits );
			// Marks the purchase with no-VIP-bonus and no-vault instructions, so the code that
			// reads them skips those steps.
			purchased.AddInstruction( PurchaseCommands.Do_Not_Add_VIP_Bonus );
			purchased.AddInstruction ( PurchaseCommands.Do_Not_Add_To_Vault );
			SlotsEngine.Instance.totalMachineSessionLossesBeforeRecoup = SlotsEngine.Instance.totalMachineSessionLosses;
			
		}
		
		public override void HandlePurchaseFailed ()
		{
			base.HandlePurchaseFailed();
		}
		
	}
