// The in-game panel of the big-wins event: tickets, play tokens left and each tier's big wins against its target.
using UnityEngine;

public class DollaBillzUIManager : MonoBehaviour
{
	public UILabel ticketsLabel;
	public UILabel tokensLabel;
	/// <summary>One label per event tier, in tier order.</summary>
	public UILabel[] tierLabels = new UILabel[0];

	public void UpdateLabel()
	{
		SlotsEngine engine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		GameEvent gameEvent = engine.currentGameEvent;
		if (gameEvent == null)
		{
			return;
		}
		if (ticketsLabel != null)
		{
			ticketsLabel.text = gameEvent.hardCurrencyAmount.ToString(Game.numberFormatInt);
		}
		if (tokensLabel != null)
		{
			tokensLabel.text = engine.GetGameEventSpinCurrency().ToString(Game.numberFormatInt);
		}
		for (int i = 0; i < tierLabels.Length && i < gameEvent.rewards.Count; i++)
		{
			if (tierLabels[i] != null)
			{
				string name = gameEvent.rewards[i].name;
				tierLabels[i].text = engine.GetGameEventScore(name).ToString(Game.numberFormatInt) + "/" + gameEvent.GetRewardTarget(name).ToString(Game.numberFormatInt);
			}
		}
	}
}
