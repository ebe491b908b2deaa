/*
 * Base class that, in play and edit mode, finds the two viewport corner objects by tag on Start,
 * then calls the overridable Adjust either once or every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class AdjustToReelDifference : MonoBehaviour {

	protected Transform viewportTopLeft;
	protected Transform viewportBottomRight;
	
	//use this flag to run on run once
	protected bool hasPerformed = false;

	public bool doOnce = true;
	
	void Start()
	{
		GameObject goTL = GameObject.FindGameObjectWithTag("ViewportTopLeft");
		GameObject goBR = GameObject.FindGameObjectWithTag("ViewportBottomRight");

		// If either tag is missing, both corner fields stay null while Update keeps calling
		// Adjust.
		if (goTL == null)
		{
			Debug.LogError ("Couldn't find ViewportTopLeft");
			return;
		}
		
		if (goBR == null)
		{
			Debug.LogError ("Couldn't find ViewportBottomRight");
			return;
		}
		
		viewportTopLeft = goTL.transform;
		viewportBottomRight = goBR.transform;
	}
	
	void Update()
	{
		if (doOnce)
		{
			if (hasPerformed == false)
			{
				hasPerformed = true;
				Adjust();
			}
		}
		else
		{
			Adjust ();
		}
	}
	
	protected virtual void Adjust()
	{
	}
}
