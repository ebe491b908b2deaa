/*
 * Plays the bee level's black-hole and meteor effects over the reel grid. SetUp must run first: it
 * adds the black-hole effect and one meteor per reel and row from the current level's prefabs.
 * PlayMeteor then sends one meteor from a random start point to a symbol position, and
 * HideAllMeteors stops them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class BlackholeEffect : MonoBehaviour {

	#region Private Variables
	[SerializeField]
	private GameObject meteorParent;

	private GameObject blackholeEffect;

	[SerializeField]
	private Transform[] startPoints = new Transform[0];
	#endregion Private Variables

	#region Meteor List
	/// <summary>
	/// Holds numberOfReels × numberOfRows meteors once SetUp has run.
	/// </summary>
	private List<BlackholeMeteor> blackholeMeteors = new List<BlackholeMeteor>();

	#endregion Meteor List

	#region Public Functions
	
	public void SetUp()
	{
		blackholeEffect = NGUITools.AddChild(gameObject, LevelManager.CurrentLevel.beesBlackHoleEffect);
		
		for(int column = 0; column < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; column++)
		{
			for(int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; row++)
			{
				// Meteors are added under meteorParent rather than this object.
				GameObject meteor =  NGUITools.AddChild(meteorParent, LevelManager.CurrentLevel.beesMeteorEffect.gameObject);
				BlackholeMeteor blackHoleMeteor = meteor.GetComponent<BlackholeMeteor>();
				
				blackholeMeteors.Add(blackHoleMeteor);
			}
		}		
	}
	
	public void PlayBlackhole(bool isActive)
	{
			// blackholeEffect exists only after SetUp.
			NGUITools.SetActive(blackholeEffect, isActive);
	}
	
	public void PlayMeteor(int column, int row)
	{
		// Row-major index: with 5 reels, row 2 and column 3 gives 2 × 5 + 3 = 13.
		int index = row * MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels + column;
		
		// The target position is looked up at row + 1, while the meteor itself receives the
		// unshifted row.
		blackholeMeteors[index].SetPosition(GetRandomStartPos(), MonoSingleton<SymbolPositionManager>.Instance.GetPosition(SymbolPositionManager.E_CAMERA_SPACE.GAME, column, row+1), column, row);			
		blackholeMeteors[index].Play();
	}
	
	public void HideAllMeteors()
	{
		for(int i = 0; i < blackholeMeteors.Count; i++)
		{
			blackholeMeteors[i].Stop();
		}
	}
	#endregion Public Functions
	
	#region Utility
	private Vector3 GetRandomStartPos()
	{
		// Random.Range with int bounds excludes the upper one, so any start point can be chosen;
		// startPoints must not be empty.
		return startPoints[Random.Range(0, startPoints.Length)].position;
	}
	#endregion Utility
}
