/*
 * Drives one reel cell's sprite. Setting a sprite name updates the NGUI sprite, applies the
 * level's symbol scale in the game scene, and shows a rank frame when the name matches one of the
 * last three entries of the slots engine's lineSymbols list. Blinking runs as a coroutine that
 * toggles the sprite and plays a flash sound through ReelsManager.
 */
using UnityEngine;
using System.Collections;

public class ReelSymbol : MonoBehaviour
{
	public UISprite sprite;

	public ReelSymbolFrame reelSymbolFramePrefab;
	private ReelSymbolFrame reelSymbolFrame;

	private bool useSymbolRankFrames;

	private UISprite backgroundTile;

	public bool includeSymbolScale = true;

	/// <summary>
	/// The frame child is created only when a prefab is assigned and either the scene is slots or
	/// the current level uses rank frames; otherwise reelSymbolFrame stays null and SetSprite skips
	/// all frame handling.
	/// </summary>
	public void Awake()
	{
		if (reelSymbolFramePrefab)
		{
			if (Game.currentScene == global::Game.GameScenes.slots || LevelManager.CurrentLevel.useSymbolRankFrames)
			{
				GameObject obj = NGUITools.AddChild(this.gameObject, reelSymbolFramePrefab.gameObject);
				reelSymbolFrame = obj.GetComponent<ReelSymbolFrame>();
				NGUITools.SetActive(obj, false);
			}
		}

	}

	public void SetSprite(string spriteName)
	{
		SetSprite(spriteName, sprite.depth);
	}

	public void SetSprite(string spriteName, int depth)
	{
		sprite.spriteName = spriteName;
		sprite.depth = depth;
		sprite.MakePixelPerfect();

		if (Game.currentScene == global::Game.GameScenes.game)
			sprite.transform.localScale = sprite.transform.localScale * (includeSymbolScale ? LevelManager.CurrentLevel.symbolScale : 1f);

		if (reelSymbolFrame != null)
		{
			int rank = GetSymbolRank(spriteName);

			// Ranks 1 to 3 show the frame; any other symbol gets 99 from GetSymbolRank and hides
			// it.
			if (rank <= 3)
			{
				NGUITools.SetActive(reelSymbolFrame.gameObject, true);
				reelSymbolFrame.SetFrame(rank);
			}
			else
			{
				NGUITools.SetActive(reelSymbolFrame.gameObject, false);
			}
		}

		EventExtension.DispatchEvent(this, "OnSymbolChanged");
	}

	public void SetBackground(UISprite background)
	{
		backgroundTile = background;
	}

	public void SetAlpha(float alpha){
		sprite.alpha = alpha;
	}

	/// <summary>
	/// Gets the rank of the given symbol.
	/// </summary>
	/// <returns>The symbol rank.</returns>
	private int GetSymbolRank(string symbol)
	{
		// The last lineSymbols entry is rank 1, the one before it rank 2 and the one before that
		// rank 3; with ten entries, index 9 gives 1 and index 7 gives 3.
		if (symbol == MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols[MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols.Count - 1])
		{
			return 1;
		}
		if (symbol == MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols[MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols.Count - 2])
		{
			return 2;
		}
		if (symbol == MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols[MonoSingletonSelfGenerating<global::SlotsEngine>.Instance.machine.lineSymbols.Count - 3])
		{
			return 3;
		}
		return 99;
	}

	public void SetActiveSprite(bool isActive)
	{
		sprite.enabled = isActive;
	}

	public void BlinkSymbol()
	{
		StartCoroutine(BlinkSymbolIterate(2, 0.4f));
	}

	public void StopBlinkingSymbols()
	{
		// Stopping in the middle of a blink can leave the sprite hidden, so it is made visible
		// again.
		StopAllCoroutines();
		SetActiveSprite(true);
	}

	/// <summary>
	/// Each iteration hides the sprite, waits, plays the flash sound, shows it and waits again,
	/// then recurses with one fewer; BlinkSymbol's 2 iterations at 0.4 seconds take about 1.6
	/// seconds and end with the sprite visible.
	/// </summary>
	private IEnumerator BlinkSymbolIterate(int iterations, float delay)
	{
		if (iterations <= 0) yield break;
		SetActiveSprite(false);
		yield return new WaitForSeconds(delay);
		MonoSingleton<ReelsManager>.Instance.PlaySymbolFlashingSound();
		SetActiveSprite(true);
		yield return new WaitForSeconds(delay);
		yield return StartCoroutine(BlinkSymbolIterate(iterations - 1, delay));
	}
}
