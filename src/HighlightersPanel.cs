/*
 * Centers this panel between the viewport corner markers it finds by tag, after moving it under
 * the game control UI's parent and onto that object's layer. It does nothing when no win box
 * camera space is set.
 */
using UnityEngine;

public class HighlightersPanel : MonoBehaviour
{
	private GameObject[] topLeft;
	private GameObject[] bottomRight;
	
	void Start()
	{
		if (MonoSingleton<SymbolPositionManager>.Instance.GetWinboxCameraSpace() == SlotMachine.WinBoxLocationType.NONE)
		{
			enabled = false;
			return;
		}
		
		topLeft = GameObject.FindGameObjectsWithTag("ViewportTopLeft");
		bottomRight = GameObject.FindGameObjectsWithTag("ViewportBottomRight");
		if (topLeft.Length == 0) 
		{ 
			Debug.LogError("Couldn't find ViewportTopLeft"); 
			return; 
		}
		if (bottomRight.Length == 0) 
		{ 
			Debug.LogError("Couldn't find ViewportBottomRight"); 
			return; 
		}
		// Duplicate markers are only logged; ReparentAfterTime uses the first marker of each tag.
		if (topLeft.Length > 1) { Debug.LogError("Found multiple ViewportTopLeft"); }
		if (bottomRight.Length > 1) { Debug.LogError("Found multiple ViewportBottomRight"); }

		ReparentAfterTime();
	}

	private void ReparentAfterTime()
	{
		transform.parent = MonoSingleton<GameControlUI>.Instance.transform.parent;
		NGUITools.SetLayer(gameObject, MonoSingleton<GameControlUI>.Instance.gameObject.layer);
		
		// This is the midpoint of the two corners: topLeft (-2, 1) and bottomRight (2, -1) give
		// (0, 0), and z is then fixed at 1.4.
		Vector3 middle = ((topLeft[0].transform.position - bottomRight[0].transform.position) * 0.5f) + bottomRight[0].transform.position;
		this.transform.position = new Vector3 (middle.x, middle.y, 1.4f);
	}
}
