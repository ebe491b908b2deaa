// The match-three minigame. sampleGame plays it out at random for the engine's sampling spins: picks
// are drawn until one prize has been matched three times.
using UnityEngine;

public class MatchManager : MonoBehaviour
{
	private static readonly int[] prizeValues = { 5, 10, 20, 50 };

	public static decimal sampleGame()
	{
		RandomSet prizes = new RandomSet();
		prizes.replacement = true;
		prizes.add(0, 50);
		prizes.add(1, 30);
		prizes.add(2, 15);
		prizes.add(3, 5);
		int[] counts = new int[prizeValues.Length];
		while (true)
		{
			int pick = prizes.roll();
			if (++counts[pick] == 3)
			{
				return SlotsEngine.Instance.machine.calcMinigameWinnings(prizeValues[pick]);
			}
		}
	}
}
