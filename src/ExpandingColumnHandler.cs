/*
 * Caches, per reel, the full-column grow effect held by the reels manager's expanding-column reel
 * FX, then uses that cache to set up, play and stop the effect on one reel. Start builds the
 * cache, so Show and HideAll rely on it being filled first.
 */
using UnityEngine;

public class ExpandingColumnHandler : MonoBehaviour
{
	public FullColumnGrowEffect[] columnGrowEffect = new FullColumnGrowEffect[5];

	private void Start()
	{
		SetupReelFX();
	}

	private void SetupReelFX()
	{
		// The five-slot default is replaced by one slot per reel, so an array index equals a reel
		// number.
		columnGrowEffect = new FullColumnGrowEffect[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < columnGrowEffect.Length; i++)
		{
			ReelFX.ReelFXTypeExpandingColumn reelFX = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeExpandingColumn>(i);
			if ((bool)reelFX)
			{
				columnGrowEffect[i] = reelFX.fullColumnGrowEffect;
			}
			else
			{
				// The slot for this reel stays null when the reel has no such FX.
				Debug.LogError("Unable to get ReelFX ReelFXTypeExpandingColumn");
			}
		}
	}

	public void Show(int reel, bool doFlip = false)
	{
		FullColumnGrowEffect obj = columnGrowEffect[reel];
		obj.SetUp(reel, doFlip);
		MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeExpandingColumn>(reel);
		SlotsSounds instance = MonoSingleton<SlotsSounds>.Instance;
		instance.PlaySound(instance.reels.expandingWild, "UI", false);
	}

	public void Hide(int reel)
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeExpandingColumn>(reel);
	}

	public void HideAll()
	{
		// This loops over the cached array, so after Start it covers the machine's reel count.
		for (int i = 0; i < columnGrowEffect.Length; i++)
		{
			Hide(i);
		}
	}
}
