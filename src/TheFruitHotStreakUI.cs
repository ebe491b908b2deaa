/*
 * Shows a hot-streak banner across a run of respins. On each OnSpinEnded, a triggered respin plays
 * the free-spins music and, only on the first spin of the run, resets the tween and shows the
 * group; when respins stop while the group is showing, background music resumes or stops and the
 * group hides. HotStreakEffectStart shows the flame and schedules HotStreakTweenAway by name 2.25
 * s later, and HotStreakEnd hides the effect and the flame.
 */
using UnityEngine;

public class TheFruitHotStreakUI : MonoBehaviour
{
	[SerializeField]
	private GameObject hotStreakGroup;
	[SerializeField]
	private TweenPosition hotStreakEffect;
	[SerializeField]
	private GameObject hotStreakFlameEffect;
	[SerializeField]
	private GameObject standardBG;
	[SerializeField]
	private GameObject classicBG;

	private TheFruitSlotMachine theFruitMachine;
	private bool firstHotStreak = false;

	private static float HOTSTREAK_EFFECT_END = 2.25f;

	private void Start()
	{
		theFruitMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as TheFruitSlotMachine;
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NGUITools.SetActive(hotStreakGroup, false);
		// Exactly one background is active: classic for the_fruit, standard for every other game.
		NGUITools.SetActive(standardBG, SlotsApp.game != GlobalGameNames.GameNames.the_fruit);
		NGUITools.SetActive(classicBG, SlotsApp.game == GlobalGameNames.GameNames.the_fruit);
	}
	
	private void OnSpinEnded()
	{
		if (theFruitMachine.respinTriggered)
		{
			if(LevelManager.CurrentLevel.soundSet != null && LevelManager.CurrentLevel.soundSet.freeSpinsMusic != null)
			{
				SoundManager.Play(LevelManager.CurrentLevel.soundSet.freeSpinsMusic, true);
			}

			if (!firstHotStreak)
			{
				// The tween is reset and disabled so it holds its start position until played.
				hotStreakEffect.Reset();
				hotStreakEffect.enabled = false;
				NGUITools.SetActive(hotStreakEffect.gameObject, true);
				NGUITools.SetActive(hotStreakGroup, true);
			}
			firstHotStreak = true;
		}
		else if (hotStreakGroup.gameObject.activeSelf)
		{
			// Without background music the music stops, with it the music loops; a null soundSet
			// does neither.
			if(LevelManager.CurrentLevel.soundSet != null && LevelManager.CurrentLevel.soundSet.backgroundMusic == null)
			{
				SoundManager.StopMusic();
			}else if((LevelManager.CurrentLevel.soundSet != null && 
			          LevelManager.CurrentLevel.soundSet.backgroundMusic != null))
			{
				SoundManager.Play(LevelManager.CurrentLevel.soundSet.backgroundMusic, true);
			}

			NGUITools.SetActive(hotStreakGroup, false);
			firstHotStreak = false;
		}
	}

	private void HotStreakEffectStart()
	{
		NGUITools.SetActive(hotStreakFlameEffect, true);
		Invoke("HotStreakTweenAway", HOTSTREAK_EFFECT_END);

	}

	private void HotStreakTweenAway()
	{
		hotStreakEffect.Play(true);
	}

	private void HotStreakEnd()
	{
		NGUITools.SetActive(hotStreakEffect.gameObject, false);
		NGUITools.SetActive(hotStreakFlameEffect, false);
	}
}
