/*
 * On a click with a level name set, posts a LoadLevelClicked notification carrying the name under
 * loadingLevelName. It then loads that level through SLCWrapper 0.1 seconds later.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(UIButton))]
/// <summary>
/// Special behavior used to change the currently selected level and load a different scene
/// </summary>
public class LoadLevelButton : MonoBehaviour 
{
	public string levelName;
	
	void OnClick()
	{
		if(!string.IsNullOrEmpty(levelName))
		{
			Hashtable loadLevelData = new Hashtable();
			loadLevelData.Add("loadingLevelName", levelName);
			NotificationCenter.DefaultCenter.PostNotification(this, "LoadLevelClicked", loadLevelData);
			Invoke("LoadLevel", 0.1f);		
		}
	}
	
	private void LoadLevel()
	{
		SLCWrapper.LoadLevel(levelName);		
	}
}
