// The bet picker shown on entering some machines: five choices spread over the bet ladder, the last being the top bet; picking one sets the engine's bet and closes the prompt.
using UnityEngine;

public class BetPrompt : MonoBehaviour
{
	public const int CHOICES = 5;

	/// <summary>Ladder position of choice 0 to 4: the bottom, quarter, middle, three quarters and top of the ladder.</summary>
	public int GetBetIndex(int choice)
	{
		int top = Mathf.Max(0, Economy.getBetCount() - 1);
		int clamped = Mathf.Clamp(choice, 0, CHOICES - 1);
		return Mathf.RoundToInt(top * clamped / (float)(CHOICES - 1));
	}

	public void SetBet(int choice)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.SetBetLevel(Economy.getBet(GetBetIndex(choice)), true);
		NGUITools.SetActive(gameObject, false);
	}
}
