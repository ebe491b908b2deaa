// The melting effect over one symbol of the melty reels: blocked (frozen), melted, or gone (DEATH).
// It sits over its reel and row and draws its sprites from the level's symbol atlas.
using UnityEngine;

public class MeltyReelSymbolEffects : MonoBehaviour
{
	public enum EffectStage
	{
		DEATH,
		BLOCKED,
		MELTED,
	}

	public GameObject blockedRoot;
	public GameObject meltedRoot;
	public UISprite[] atlasSprites = new UISprite[0];
	public ParticleSystem[] emitters = new ParticleSystem[0];

	public int reel { get; private set; }
	public int row { get; private set; }
	public EffectStage stage { get; private set; }

	public void PrepAnchor(int reel, int row)
	{
		this.reel = reel;
		this.row = row;
		name = "MeltySymbol " + reel + "," + row;
		if (SymbolPositionManager.Instance != null && SymbolPositionManager.Instance.IsReady)
		{
			transform.position = SymbolPositionManager.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, reel, row);
		}
		SetStage(EffectStage.DEATH);
	}

	// Points the effect's sprites at the current level's symbol atlas.
	public void SetSpritesInAtlas()
	{
		if (LevelManager.CurrentLevel == null || LevelManager.CurrentLevel.symbolsAtlas == null)
		{
			return;
		}
		foreach (UISprite sprite in atlasSprites)
		{
			if (sprite != null)
			{
				sprite.atlas = LevelManager.CurrentLevel.symbolsAtlas;
			}
		}
	}

	public void SetEmission(bool emit)
	{
		foreach (ParticleSystem emitter in emitters)
		{
			if (emitter != null)
			{
				emitter.enableEmission = emit;
			}
		}
	}

	public void SetStage(EffectStage newStage)
	{
		stage = newStage;
		NGUITools.SetActive(blockedRoot, newStage == EffectStage.BLOCKED);
		NGUITools.SetActive(meltedRoot, newStage == EffectStage.MELTED);
	}
}
