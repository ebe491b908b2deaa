/*
 * Turns on the UIPanels in targetPanels one at a time after Start, and lets callers hide or show
 * them all at once. Start, HidePanels and ShowPanels leave the panels alone when
 * dontUseThisFeature is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PanelRenderManager : MonoSingleton<PanelRenderManager>{

	public bool dontUseThisFeature = false;
	public UIPanel[] targetPanels;
	
	void Start(){
		if(!dontUseThisFeature){
			StartCoroutine(StepRenderPanels());
		}else{
			enabled = false;
		}
	}
	
	/// <summary>
	/// Null entries are skipped with no wait. With panels A, null, B, A is enabled at 1s and B at
	/// 2s.
	/// </summary>
	public IEnumerator StepRenderPanels(){
		yield return new WaitForSeconds(1.0f);

		int i=0;
		
		while(i<targetPanels.Length){

			if(targetPanels[i] != null){
				targetPanels[i].enabled = true; 
				yield return new WaitForSeconds(1.0f);
			}
			i++;
			
		}

	}
	
	public void HidePanels(){
				
		if (!dontUseThisFeature){
			switchPanels(false);
			Debug.Log("HidePanels complete");
		}
		
	}
	
	public void ShowPanels(){
				
		if (!dontUseThisFeature){
			switchPanels(true);
			Debug.Log("ShowPanels complete");
		}
		
	}
	
	private void switchPanels(bool flag){

		for (int x=0; x < targetPanels.Length; x++){
			
			if(targetPanels[x] != null) targetPanels[x].enabled = flag;
			
		}

	}
	
}
