// The wheel minigame. sampleGame plays it out at random for the engine's sampling spins: one spin of
// a wheel whose wedges hold the prizes.
using UnityEngine;

public class WheelManager : MonoBehaviour
{
	private static readonly int[] wedges = { 2, 3, 5, 8, 10, 15, 25, 50 };
	private static readonly int[] weights = { 25, 20, 18, 14, 10, 7, 4, 2 };

	public static decimal sampleGame()
	{
		RandomSet wheel = new RandomSet();
		for (int i = 0; i < wedges.Length; i++)
		{
			wheel.add(i, weights[i]);
		}
		return SlotsEngine.Instance.machine.calcMinigameWinnings(wedges[wheel.roll()]);
	}
}
