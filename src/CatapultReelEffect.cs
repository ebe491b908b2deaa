// The wall over one Catapult reel: a lock and check marks show how far the reel is from opening; it can hide the reel behind foliage or reveal it.
using UnityEngine;

public class CatapultReelEffect : MonoBehaviour
{
	public GameObject cover;
	public GameObject lockIcon;
	public GameObject foliage;
	/// <summary>Check marks, lit from the first.</summary>
	public GameObject[] checkMarks = new GameObject[0];
	public float revealSeconds = 0.4f;

	private int reel;

	public void SetUp(int reelIndex)
	{
		reel = reelIndex;
	}

	/// <summary>The reel shows its symbols at once.</summary>
	public void ShowFullSymbol()
	{
		SetActive(cover, false);
	}

	/// <summary>The cover fades away to reveal the reel.</summary>
	public void AnimatedReveal()
	{
		if (cover == null || !cover.activeSelf)
		{
			return;
		}
		TweenAlpha.Begin(cover, revealSeconds, 0f);
		Invoke("HideCover", revealSeconds);
	}

	private void HideCover()
	{
		SetActive(cover, false);
	}

	public void ShowLock()
	{
		SetActive(cover, true);
		SetActive(lockIcon, true);
	}

	public void HideLock()
	{
		SetActive(lockIcon, false);
	}

	public void SetCheckMarks(int marks)
	{
		for (int i = 0; i < checkMarks.Length; i++)
		{
			SetActive(checkMarks[i], i < marks);
		}
	}

	/// <summary>True plays the foliage clearing away; false brings it back.</summary>
	public void PlayBrushFoliage(bool clear)
	{
		SetActive(foliage, !clear);
	}

	private static void SetActive(GameObject go, bool active)
	{
		if (go != null)
		{
			NGUITools.SetActive(go, active);
		}
	}
}
