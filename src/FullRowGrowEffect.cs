/*
 * Places and toggles per-row effect objects over the reels. The Prep methods move one row's effect
 * to a reel-space position from SymbolPositionManager while keeping the parent's depth, and the
 * Set methods switch effects on or off by row index.
 */
using UnityEngine;

public class FullRowGrowEffect : MonoBehaviour
{
	public GameObject[] rowEffects = new GameObject[4];
	public GameObject[] dashEffects = new GameObject[4];
	
	public void PrepBadEffects(int column, int row)
	{
		// The lookup takes row + 1, so row 0 is placed at reel row 1; z comes from the parent so
		// the effect keeps the parent's depth.
		Vector3 locationVector = MonoSingleton<SymbolPositionManager>.Instance.GetPosition
			(SymbolPositionManager.E_CAMERA_SPACE.REELS, column, row + 1);
		rowEffects[row].transform.position = new Vector3(locationVector.x, 
		                                                 locationVector.y, 
		                                                 this.transform.parent.position.z);
	}
	
	public void PrepDashEffects(int row)
	{
		Vector3 locationVector = MonoSingleton<SymbolPositionManager>.Instance.GetPosition
			(SymbolPositionManager.E_CAMERA_SPACE.REELS, 0, row + 1);
		dashEffects[row].transform.position = new Vector3(locationVector.x, 
		                                                 locationVector.y, 
		                                                 this.transform.parent.position.z);
	}
	
	public void SetBadActive(int row, bool isActive)
	{
		NGUITools.SetActive(rowEffects[row], isActive);
	}
	
	public void SetDashActive(int row, bool isActive)
	{
		NGUITools.SetActive(dashEffects[row], isActive);
	}
	
	/// <summary>
	/// Bounded by rowEffects, so dashEffects must have at least as many entries.
	/// </summary>
	public void SetAllActive(bool isActive)
	{
		for(int i = 0; i < rowEffects.Length; i++)
		{
			SetBadActive(i, isActive);
			SetDashActive(i, isActive);
		}
	}
}
