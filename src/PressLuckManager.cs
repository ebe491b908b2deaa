// The press-your-luck minigame. sampleGame plays it out at random for the engine's sampling spins:
// each round opens a prize box until a bust ends the game.
using UnityEngine;

public class PressLuckManager : MonoBehaviour
{
	private static readonly int[] boxValues = { 1, 2, 3, 5 };

	public static decimal sampleGame()
	{
		decimal won = 0;
		for (int round = 0; round < 6; round++)
		{
			// One chance in four of a bust after the first round, which keeps what was won so far.
			if (round > 0 && RandomSet.singleInRange(1, 4) == 1)
			{
				break;
			}
			won += boxValues[RandomSet.singleInRange(0, boxValues.Length - 1)];
		}
		return SlotsEngine.Instance.machine.calcMinigameWinnings(won);
	}
}
