// The hunt minigame. sampleGame plays it out at random for the engine's sampling spins: hiding spots are opened until the trap is found.
using UnityEngine;

public class HuntManager : MonoBehaviour
{
	private static readonly int[] spotValues = { 2, 3, 5, 8, 10, 15, 20, 25 };

	public static decimal sampleGame()
	{
		RandomSet spots = new RandomSet();
		spots.addIntRange(0, spotValues.Length);
		decimal found = 0;
		while (spots.count() > 0)
		{
			int spot = spots.roll();
			// The extra index is the trap, which ends the hunt.
			if (spot == spotValues.Length)
			{
				break;
			}
			found += spotValues[spot];
		}
		return SlotsEngine.Instance.machine.calcMinigameWinnings(found);
	}
}
