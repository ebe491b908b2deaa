/*
 * Caches per-reel full-symbol grow effects from the reels manager and drives them. ExpandSymbol
 * records the target position, plays the reel's FX and plays the expanding-wild sound. The hide
 * methods either stop the FX or turn off each effect's energy background.
 */
using UnityEngine;

public class ExpandingWildHandler : MonoBehaviour
{
	private FullSymbolGrowEffect[] growEffect;

	private void Start()
	{
		SetupReelFX();

		// PrepEffects reads the array that SetupReelFX fills, so the two calls must stay in this
		// order.
		PrepEffects();
	}

	public void ExpandSymbol(int reel, int pos)
	{
		FullSymbolGrowEffect obj = growEffect[reel];
		// The target position is stored before Play, so it is already in place when the FX starts.
		obj.desiredIndex = pos;
		MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeExpandingSymbol>(reel);
		SlotsSounds instance = MonoSingleton<SlotsSounds>.Instance;
		instance.PlaySound(instance.reels.expandingWild, "UI", false);
	}

	public void Hide(int reel)
	{
		MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeExpandingSymbol>(reel);
	}

	public void HideAll()
	{
		for (int i = 0; i < growEffect.Length; i++)
		{
			MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeExpandingSymbol>(i);
		}
	}

	public void HideEnergyBG(int reel)
	{
		growEffect[reel].SetActiveEnergyBG(false);
	}

	public void HideAllEnergyBG()
	{
		for (int i = 0; i < growEffect.Length; i++)
		{
			growEffect[i].SetActiveEnergyBG(false);
		}
	}

	private void SetupReelFX()
	{
		growEffect = new FullSymbolGrowEffect[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < growEffect.Length; i++)
		{
			ReelFX.ReelFXTypeExpandingSymbol reelFX = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeExpandingSymbol>(i);
			if ((bool)reelFX)
			{
				growEffect[i] = reelFX.fullSymbolGrowEffect;
			}
			else
			{
				Debug.LogError("Unable to get ReelFX ReelFXTypeExpandingSymbol");
			}
		}
	}

	private void PrepEffects()
	{
		for (int i = 0; i < growEffect.Length; i++)
		{
			growEffect[i].DetectAvailableSprite();
		}
	}
}
