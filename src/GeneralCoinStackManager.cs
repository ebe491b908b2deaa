// Runs the coin stacks under it (level-up rewards and the like): sets them up to fall in, cashes them all out, and sparkles when the first coin arrives.
using UnityEngine;

public class GeneralCoinStackManager : MonoBehaviour
{
	/// <summary>Coins each stack keeps in its pool.</summary>
	public int maxAmt = 10;
	public ParticleSystem sparkles;
	public AudioClip firstCoinSound;

	private bool firstCoinArrived;

	/// <summary>Sets every stack up to show its coins falling in.</summary>
	public void PlayDefaultStackAnimation()
	{
		firstCoinArrived = false;
		foreach (GeneralCoinStack stack in GetComponentsInChildren<GeneralCoinStack>(true))
		{
			stack.Init();
		}
	}

	public void CashOutStacks()
	{
		firstCoinArrived = false;
		foreach (GeneralCoinStack stack in GetComponentsInChildren<GeneralCoinStack>(true))
		{
			stack.CashOut();
		}
	}

	/// <summary>The first coin of a cash-out plays the sparkles and sound once.</summary>
	public void FirstCoinInAStackReachedDestination()
	{
		if (firstCoinArrived)
		{
			return;
		}
		firstCoinArrived = true;
		if (sparkles != null)
		{
			sparkles.Play();
		}
		if (firstCoinSound != null)
		{
			SoundManager.PlaySFX(firstCoinSound);
		}
	}
}
