/*
 * A gift reward overlay. While it is enabled, the gift indicator is hidden and the slots engine
 * holds an overlay entry under this name. Disabling it credits the stored amount to the player,
 * posts "UpdatePlayerStats", and restores the indicator and overlay state. UpdateSecretGift has to
 * set the amount before the overlay is disabled.
 */
using UnityEngine;

public class SecretGiftAnimation : MonoBehaviour
{
	private decimal secretGiftAmount;
	
	public UILabel giftLabel;
	
	private void OnEnable()
	{	
		MonoSingleton<GameControlUI>.Instance.ToggleGiftIndicator(false);
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("SecretGiftAnimation");
	}
	
	private void OnDisable()
	{
		// The amount is credited on every disable. If UpdateSecretGift was never called, the
		// decimal default of zero is added.
		App.Player.AddCredits(secretGiftAmount);
		
		NotificationCenter.DefaultCenter.PostNotification(this,"UpdatePlayerStats");
		
		MonoSingleton<GameControlUI>.Instance.ToggleGiftIndicator(true);
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.RemoveOverlay("SecretGiftAnimation");
	}

	private string labelPadding = "  ";
	
	public void UpdateSecretGift(decimal secretGiftAmount)
	{
		this.secretGiftAmount = secretGiftAmount;
		// The amount is shown with two leading spaces, formatted with the game's integer number
		// format.
		giftLabel.text = labelPadding + secretGiftAmount.ToString(Game.numberFormatInt);
	}
}
