// Instructions a purchase carries to the code that completes it.
public enum PurchaseCommands
{
	Process_Sale,
	Show_Sale_After_Store,
	Show_Store_After_Receipts,
	Do_Not_Fast_Lane,
	Do_Not_Add_To_Vault,
	Do_Not_Add_VIP_Bonus,
	Do_Rebuy_Bonus,
	FastFortuneChallenge_More_Time,
	Process_Multiplier_Wheel,
	Show_Remove_Ads_Message,
	Track_200_Percent_Sale,
}
