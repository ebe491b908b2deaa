/*
 * Sets up the blackhole effect from reel 0's reel FX at Start. It then forwards play, meteor and
 * hide requests to that effect and starts or stops the same reel FX alongside them.
 */
using UnityEngine;

public class BlackholeEffectHandler : MonoBehaviour 
{
	private BlackholeEffect blackholeEffect;

	private void Start()
	{
		LoadEffect();
	}

	/// <summary>
	/// The public methods use blackholeEffect, which is only assigned in LoadEffect, so Start must
	/// have run before any of them is called.
	/// </summary>
	public void HideAll()
	{
		ReelsManager.Instance.reelFX.Stop<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect.PlayBlackhole(false);
		blackholeEffect.HideAllMeteors();
	}

	public void PlayBlackhole()
	{
		ReelsManager.Instance.reelFX.Play<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect.PlayBlackhole(true);
	}

	public void PlayMeteor(int column, int row)
	{
		blackholeEffect.PlayMeteor(column, row);
	}

	private void LoadEffect()
	{
		ReelFX.ReelFXTypeBlackhole blackhole = ReelsManager.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeBlackhole>(0);
		blackholeEffect = blackhole.blackholeEffect;
		blackholeEffect.SetUp();
	}
}
