/*
 * Replaces every child of this object with a new instance of the game background prefab. It does
 * this once on Start, and also on any direct call, and puts the new child on this object's layer.
 */
using UnityEngine;

public class GameBackgroundSwitcher : MonoBehaviour 
{
	private void Start()
	{
		LoadBackground(App.Configuration.appConfig.gamePathName);
	}
	
	public void LoadBackground(string gameName)
	{
		if (Application.isPlaying)
		{
			foreach (Transform child in transform)
			{
				NGUITools.Destroy(child.gameObject);
			}
		}
		else
		{
			// Immediate destruction removes each child at once, so the loop walks from the last
			// index down and no child is skipped when the others shift.
			for (int i = transform.childCount - 1; i >= 0; i--)
			{
				NGUITools.DestroyImmediate(transform.GetChild(i).gameObject);
			}
		}
		
        GameObject prefab = SlotsResources.Load<GameObject>("ui/Background_Game", ".prefab", true);

		if (prefab == null)
		{
			Debug.LogWarning("No background found (game/" + gameName + "/ui/Background_Game");
			return;
		}
		GameObject go = NGUITools.AddChild(this.gameObject, prefab);
        NGUITools.SetLayer(go, this.gameObject.layer);
	}
}
