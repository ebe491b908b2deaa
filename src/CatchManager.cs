// The catch minigame. sampleGame plays it out at random for the engine's sampling spins: falling prizes are caught until three are missed.
using UnityEngine;

public class CatchManager : MonoBehaviour
{
	private const int MISSES_ALLOWED = 3;
	private static readonly int[] prizeValues = { 1, 2, 5, 10 };

	public static decimal sampleGame()
	{
		RandomSet drops = new RandomSet();
		drops.replacement = true;
		drops.add(0, 45);
		drops.add(1, 30);
		drops.add(2, 15);
		drops.add(3, 10);
		decimal caught = 0;
		int misses = 0;
		while (misses < MISSES_ALLOWED)
		{
			// About one drop in four gets away.
			if (RandomSet.singleInRange(0, 3) == 0)
			{
				misses++;
			}
			else
			{
				caught += prizeValues[drops.roll()];
			}
		}
		return SlotsEngine.Instance.machine.calcMinigameWinnings(caught);
	}
}
