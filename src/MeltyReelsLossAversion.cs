/*
 * Marks each reel position of a melty-reels machine with the check object when the position is
 * unfrozen and the ex object when it is frozen. On any other machine type it hides itself.
 */
using UnityEngine;

public class MeltyReelsLossAversion : MonoBehaviour 
{
	private MeltyReelsSlotMachine meltyMachine;
	
	[SerializeField] private MeltyMarkers[] meltyLossCheck = new MeltyMarkers[0];
	
	void Start () 
	{
		meltyMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MeltyReelsSlotMachine;
		if(meltyMachine == null)
		{
			NGUITools.SetActive(gameObject, false);
			return;
		}
		
		// Markers are filled reel by reel with rows inner, so the array needs reels × rows
		// entries. For example, with 5 reels and 3 rows the indices run 0–14, and reel 1, row 0 is
		// index 3.
		int index = 0;
		for(int reel = 0; reel < meltyMachine.numberOfReels; reel ++)
		{
			for(int row = 0; row < meltyMachine.numberOfRows; row ++)
			{
				meltyLossCheck[index].SetState(!meltyMachine.frozenSymbols[reel, row]);
				index ++;
			}
		}
	}
	
	[System.Serializable]
	private class MeltyMarkers
	{
		[SerializeField] private GameObject check;
		[SerializeField] private GameObject ex;
		
		public void SetState(bool isChecked)
		{
			if(check != null)
			{
				NGUITools.SetActive(check, isChecked);
			}
			
			if(ex != null)
			{
				NGUITools.SetActive(ex, !isChecked);
			}
		}
	}
}
