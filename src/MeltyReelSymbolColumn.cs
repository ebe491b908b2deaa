/*
 * Holds the effect objects for one reel's three rows, creates them from the current level's effect
 * prefab, and turns their emission off while in full screen.
 */
using UnityEngine;

public class MeltyReelSymbolColumn : MonoBehaviour 
{
	public MeltyReelSymbolEffects[] symbolInColumn = new MeltyReelSymbolEffects[0];
	
	public void CreateAndSetColumnAnchors(int reel)
	{
		if (LevelManager.CurrentLevel.meltyReelSymbolEffect != null)
		{
			// Fills rows 0 to 2, so symbolInColumn must already hold at least three slots.
			for (int row = 0; row < 3; row++)
			{
				GameObject anchorObj = NGUITools.AddChild(gameObject, LevelManager.CurrentLevel.meltyReelSymbolEffect.gameObject);
				symbolInColumn[row] = anchorObj.GetComponent<MeltyReelSymbolEffects>();
				symbolInColumn[row].PrepAnchor(reel, row);
				symbolInColumn[row].SetSpritesInAtlas();
			}
		}
		else
		{
			Debug.LogError("Level definition, " + LevelManager.currentLevelName + " has no melyReelSymbolEffect");
		}
	}
	
	void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");	
	}
	
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnFullScreenToggle");	
	}
	
	private void OnFullScreenToggle (Notification n)
	{
		bool isFullscreen = false; 
		
		// With no data or no isFullScreen key, the toggle counts as windowed, so emission is
		// turned on.
		if (n != null && n.data != null && n.data.Contains("isFullScreen"))
		{
			isFullscreen = (bool) n.data["isFullScreen"];
		}
		
		for (int i = 0; i < 3; i++)
		{
			symbolInColumn[i].SetEmission(!isFullscreen);
		}
	}
}
