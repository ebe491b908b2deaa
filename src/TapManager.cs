// The tap minigame. sampleGame plays it out at random for the engine's sampling spins: ten taps,
// each worth one to three.
using UnityEngine;

public class TapManager : MonoBehaviour
{
	private const int Taps = 10;

	public static decimal sampleGame()
	{
		decimal won = 0;
		for (int i = 0; i < Taps; i++)
		{
			won += RandomSet.singleInRange(1, 3);
		}
		return SlotsEngine.Instance.machine.calcMinigameWinnings(won);
	}
}
