/*
 * In Start, deactivates the object when the current machine type equals reelSet, or differs from
 * it when invert is set; it never activates it.
 */
using UnityEngine;

public class HideBasedOnReelSet : MonoBehaviour
{
	public SlotMachine.MachineType reelSet;
	public bool invert;
	
	private void Start()
	{
		if(invert == false)
		{
			if(reelSet == LevelManager.CurrentLevel.machineType)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
		else
		{
			if(reelSet != LevelManager.CurrentLevel.machineType)
			{
				NGUITools.SetActive(gameObject, false);
			}
		}
	}
}
