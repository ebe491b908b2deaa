using UnityEngine;
using System.Collections;

public class BonusStarsBar : MonoBehaviour
{
	private int visibleStars = 0;
	private int lastVisibleStars = 0;
	
	public GameObject[] stars;

	ReelsOneSlotMachine reelsOneSlotMachine;
	
	public void Start()
	{
		// Runs after the machine lookup, so the star count starts at the accumulated count.
		reelsOneSlotMachine = SlotsEngine.Instance.machine as ReelsOneSlotMachine;
		ResetVisibleStars();

		// See if this is a reels-one-machine
		if(reelsOneSlotMachine == null) {
			NGUITools.SetActive( this.gameObject, false );
			return;
		}
	}
	
	/// <summary>
	/// Adds one star, but only while the bar is shown. Free spin UI updates still run when the bar
	/// is hidden.
	/// </summary>
	public void DestinationReached()
	{
		if(gameObject.activeInHierarchy)
		{ 
			StartCoroutine(SetVisibleStarsDelayed(visibleStars+1, 0.0f));
		}
		if(SlotsEngine.Instance.machine.freespinsGained > 0)
		{
			FreeSpinUI.Instance.freeSpinReachedBonusStar(SlotsEngine.Instance.machine.freespinsGained);			
		}
		FreeSpinUI.Instance.RefreshStarsInBar();
	}
	
	/// <summary>
	/// Uses activeInHierarchy like DestinationReached, so no coroutine starts while a parent
	/// hides the object.
	/// </summary>
	public void SetVisibleStars (int setTo, float delay)
	{
		if(gameObject.activeInHierarchy){
			StartCoroutine(SetVisibleStarsDelayed(setTo, delay));
		}
	}
	
	private IEnumerator SetVisibleStarsDelayed (int setTo, float delay)
	{
		yield return new WaitForSeconds(delay);

		// Only grows the bar. A lower nonzero target is ignored, and zero resets it.
		if(setTo > 0 && visibleStars < setTo) 
		{
			// For example, with 5 stars, a target of 6 only logs a warning and leaves the stars
			// unchanged.
			if(setTo <= stars.Length) 
			{
				for(int i = visibleStars; i < setTo; ++i) 
				{
					NGUITools.SetActive(stars[i], true);
				}
				this.visibleStars = setTo;
			}
			else
				UnityEngine.Debug.LogWarning("Tried to set star to " + setTo.ToString() + " (too high? max = " + stars.Length.ToString() + ")");
		} 
		else if (setTo == 0)
		{
			ResetVisibleStars();
		}
	}

	public void ResetVisibleStars()
	{
		// initial round with already accumulated freespin symbols?
		if(reelsOneSlotMachine != null) {
			// The count can start above zero while every star is hidden, so later stars fill from
			// that index on.
			visibleStars = reelsOneSlotMachine.accumulatedFreespinSymbols;
		}
		else {
			visibleStars = 0;
		}
		
		for (int i=0; i<stars.Length; i++) 
		{
			NGUITools.SetActive(stars[i], false);
		}
	}
	
	/// <summary>
	/// Clamps to the last star once all are shown. An empty stars array throws here.
	/// </summary>
	public Transform GetNextBonusStar()
	{
		if(visibleStars < stars.Length) 
		{
			return stars[visibleStars].transform;			
		} 

		return stars[stars.Length-1].transform;
	}
}
