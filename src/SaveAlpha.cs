/*
 * Puts back the alpha of the scrap textures and chest sprites each time the object is enabled,
 * using the values Save captured. Save records both alpha lists and then resets and re-enables
 * every tweener on the panel. Until Save has run once, enabling restores nothing.
 */
using UnityEngine;
using System.Collections.Generic;


public class SaveAlpha : MonoBehaviour {

	public UITexture[] scraps;
	public UISprite[] chests;
	public GameObject panel;
	private List<float> savedScrapAlpha;
	private List<float> savedChestAlpha;


	void OnEnable(){



		if (savedChestAlpha == null || savedScrapAlpha == null) {
			return;
		}
		Debug.Log("Loaded alphas");
		for (int i = 0; i < scraps.Length; i++) {
			scraps[i].alpha = savedScrapAlpha[i];
		}
		for (int j = 0; j < chests.Length; j ++ ){
			chests[j].alpha = savedChestAlpha[j];
		}
		
		
	}
	
	private void Save(){
		savedChestAlpha = new List<float>();
		savedScrapAlpha = new List<float>();
		
		for (int i = 0; i < scraps.Length; i++) {
			savedScrapAlpha.Add (scraps[i].alpha);
		}
		for (int j = 0; j < chests.Length; j++) {
			savedChestAlpha.Add (chests[j].alpha);
		}
		
		UITweener[] tweeners = panel.GetComponents<UITweener>();
		
		if(tweeners.Length > 0){
			for (int i = 0; i < tweeners.Length; i ++){
				tweeners[i].Reset();
				tweeners[i].enabled = true;
			}
		}
		
	}
	
	
}
