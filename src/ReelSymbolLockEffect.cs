/*
 * Toggles a lock overlay on a reel symbol and, on request, resyncs the UV scrolling of each
 * configured texture scroller.
 */
using UnityEngine;

[RequireComponent(typeof(ReelSymbol))]
public class ReelSymbolLockEffect : MonoBehaviour
{
	private ReelSymbol reelSymbol;

	public Transform lockEffectRoot;
	
	[SerializeField]
	private TextureScrollUV[] synchronizeUVs;

	private void Awake()
	{
		reelSymbol = GetComponent<ReelSymbol>();
	}

	public void ShowLocked(bool state)
	{
		NGUITools.SetActive(lockEffectRoot.gameObject , state);
	}

	public void SynchronizeEffect()
	{
		foreach (var uvG in synchronizeUVs)
		{
			uvG.SynchronizeUVs();
		}
	}
}
