/*
 * Runs once on Start: the object stays active only when SlotsApp.game appears in showIfGame,
 * otherwise it is destroyed or deactivated, depending on destroySelf.
 */
using UnityEngine;

public class ShowBasedOnGameName : MonoBehaviour {
	
	public GlobalGameNames.GameNames[] showIfGame;
	
	public bool destroySelf;

	public GlobalGameNames.GameNames testingGame = GlobalGameNames.GameNames.FiveDragons_Classic;
	public bool onlyApplyToGameScene  = true;
	
	
	void Start () {	
		if (Game.currentScene == Game.GameScenes.game && onlyApplyToGameScene) 
		{
			testingGame = SlotsApp.game;
		}
		else
		{
			testingGame =  SlotsApp.game;
		}

		// An empty showIfGame leaves doEnable false, so the object is hidden.
		bool doEnable = false;
		for (int i=0; i<showIfGame.Length; i++) {
			if( showIfGame[i] == testingGame)
			{
				doEnable = true;
			}
		}
		if ( !doEnable ) {
			if( destroySelf) {
				NGUITools.Destroy(this.gameObject);
			} else {
		   		NGUITools.SetActive ( this.gameObject, false );
			}
		} else {
	   		NGUITools.SetActive ( this.gameObject, true );
		}
	}
}
