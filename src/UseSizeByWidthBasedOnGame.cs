using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Use Size by width based on game.  Used to make portrait games portrait, but have scatter win animations that cover the full screen
/// </summary>
[RequireComponent(typeof(UIViewport))]
public class UseSizeByWidthBasedOnGame : MonoBehaviour
{
	[Tooltip("Set the UIViewport sizeByWidth option to true if the game is on this list (Used for portrait games)")]
	public List<GlobalGameNames.GameNames> games;
	
	public bool forceFixedManualHeight = true;
	public int manualHeight = 1080;

	private void Start()
	{
		UIViewport viewport = GetComponent<UIViewport>();
		
		// Portrait games listed here size the viewport by width.
		if (games.Contains(SlotsApp.game))
		{
			viewport.sizeByWidth = true;
			
			if (forceFixedManualHeight)
			{
				// The saved layout is removed first so it cannot override the fixed manual height
				// set next.
				UISavedLayoutUIRoot savedLayoutUIRoot = transform.GetComponentInParent<UISavedLayoutUIRoot>();
				Destroy(savedLayoutUIRoot); // no longer want a saved layout
				
				UIRoot root = transform.GetComponentInParent<UIRoot>();
				root.manualHeight = manualHeight;
			}
		}
	}
}
