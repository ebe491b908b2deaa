using UnityEngine;

/// <summary>
/// Reposition the grid whenever children are added, checking every few frames instead of every
/// frame.
/// </summary>
public class RepositionOnChildAdded : FrameSkipper
{
	UIGrid gridToReposition;

	int numChildren;


	void Start()
	{
		gridToReposition = this.gameObject.GetComponent<UIGrid>();
		if (gridToReposition)
		{
			numChildren = this.gameObject.transform.childCount;

			// Checks about once every 7 frames; removing children never triggers a reposition.
			framesToSkip = 7;
		}
		else
		{
			Debug.LogError("No grid present");
		}
	}

	protected override void UpdateLogic()
	{
		// Only an increase counts, so removals followed by the same number of additions go
		// unnoticed.
		if (this.gameObject.transform.childCount > numChildren)
		{
			numChildren = this.gameObject.transform.childCount;	//save how many children we have so we spot a new addition
			//re-sort them
			gridToReposition.Reposition();
		}
	}
}
