/*
 * Extends WildStreakMessage with a free-spins layout and a regular layout, each sliding in with
 * its own position tween. ShowFreeSpins also scales in and hides a spins-remaining object found by
 * name, which hiding restores. Hide plays the reverse tween in a coroutine, waits, then posts
 * OnShowBetControls and deactivates the object itself instead of calling base.Hide.
 */
using UnityEngine;
using System.Collections;

public class StackStreakMessage : WildStreakMessage
{
	[SerializeField]
	private TweenPosition	tweenposition;
	[SerializeField]
	private TweenPosition	tweenpositionFreeSpins;
	[SerializeField]
	private TweenScale		tweenscale;
	[SerializeField]
	private bool			isFreeSpins = false;
	[SerializeField]
	private GameObject		regularGroup;
	[SerializeField]
	private GameObject		FreeSpinsGroup;
	private GameObject		spinsRemainSharknado;
	
	public void ShowFreeSpins()
	{
		// Remembered so Hide reverses the free-spins tween and restores the spins-remaining
		// object.
		isFreeSpins = true;
		FreeSpinsGroup.SetActive (true);
		regularGroup.SetActive (false);
		tweenscale.Play(true);
		tweenpositionFreeSpins.Play(true);
		
		//update sharknado cta 
		spinsRemainSharknado = TransformPositionManager.Instance.GetGameObject("spins_remaining_sharknado");
		if(spinsRemainSharknado != null){
			NGUITools.SetActive(spinsRemainSharknado, false);
		}
		
		base.Show();
	}
	
	public void ShowRegular()
	{
		FreeSpinsGroup.SetActive (false);
		regularGroup.SetActive (true);
		base.Show();
		tweenposition.Play(true);
	}
	
	public override void Hide()
	{
		//do not hide the widget if it's not already visible
		if(gameObject.activeSelf == false)
			return;

		StartCoroutine(PlayAndClose());
	}
	
	private IEnumerator PlayAndClose()
	{
		if(isFreeSpins == true)
		{
			tweenpositionFreeSpins.Play(false);
			
			//update sharknado cta 
			if(spinsRemainSharknado != null){
				NGUITools.SetActive(spinsRemainSharknado, true);
			}
			
		}else{
			tweenposition.Play(false);
		}
		// The wait always uses the regular tween's delay and duration plus 0.01 s, e.g. 0.2 + 0.5
		// gives 0.71 s, in both branches.
		yield return new WaitForSeconds(tweenposition.delay + tweenposition.duration + .01f);
		NotificationCenter.DefaultCenter.PostNotification(this, "OnShowBetControls");
		// Cleared so a later Hide after ShowRegular plays the regular tween.
		isFreeSpins = false;
		NGUITools.SetActive(gameObject, false);
		tweenscale.Play(false);
	}
}
