/*
 * Shows or hides the left and right scroll arrows of a horizontal drag panel by checking each
 * frame whether the first and last items reach past the screen edges, and pages the panel when an
 * arrow is tapped. Init runs on the machines-created notification; it picks the first and last
 * children of the centering object and recenters it. Update then drives showLeft and showRight,
 * which play the arrow tweens only on a change. A change in screen width recenters on the middle
 * child, and the level-loading notification hides both buttons.
 */
using UnityEngine;

public class DragPanelScrollArrows : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;
	public Camera cam;
	public GameObject leftButton;
	public GameObject rightButton;
	public UITweener left;
	public UITweener right;
	public GameObject firstItem;
	public GameObject lastItem;
	public float startingXOffset;
	public UICenterOnChild centerOnChild;

	private int screenWidth;

	/// <summary>
	/// These start true so that Init's showLeft(false) really plays the left tween; showRight(true)
	/// changes nothing until Update hides the arrow.
	/// </summary>
	private bool showingLeft = true;
	private bool showingRight = true;
	public int scrollAmount = 500;
	public float momentumAmount = 64;

	public void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnMachinesCreated");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
		screenWidth = Screen.width;
	}

	void OnEnable()
	{
		screenWidth = Screen.width;
	}

	public void OnMachinesCreated()
	{
		Init();
	}

	public void Init()
	{
		Transform targetObj = transform;
		if (centerOnChild)
		{
			targetObj = centerOnChild.transform;
		}

		if (targetObj.childCount > 0)
		{
			firstItem = targetObj.GetChild(0).gameObject;
			lastItem = targetObj.GetChild(targetObj.childCount - 1).gameObject;
		}
		else
		{
			Debug.LogError("CS:: Having trouble finding children for drag panel scroll arrows.");
		}

		showLeft(false);
		showRight(true);

		//Time  to re-center
		if (centerOnChild)
		{
			centerOnChild.Recenter();
		}
	}

	public void Update()
	{
		var firstScreenWCoord = new Vector3();
		var lastScreenWCoord = new Vector3();
		if (firstItem)
		{
			// Half the item's world x scale is taken as half its width, so the two points are the
			// first item's left edge and the last item's right edge. Without a firstItem both
			// points stay at zero, which shows the left arrow and hides the right one.
			Vector3 offset = new Vector3(firstItem.transform.lossyScale.x, 0, 0);
			firstScreenWCoord = cam.WorldToScreenPoint(firstItem.transform.position - offset / 2);
			lastScreenWCoord = cam.WorldToScreenPoint(lastItem.transform.position + offset / 2);
		}

		// An edge at or past x = 0 means content lies off the left side, so the left arrow
		// appears.
		if (firstScreenWCoord.x <= 0)
		{ //at the left
			showLeft(true);
		}
		else
		{
			showLeft(false);
		}


		if (lastScreenWCoord.x >= Screen.width)
		{ //at right
			showRight(true);
		}
		else
		{
			showRight(false);
		}

		if (screenWidth != Screen.width)
		{
			screenWidth = Screen.width;
			onChangeAspect();
		}
	}

	public void showLeft(bool state)
	{
		// Playing only on a change keeps the per-frame calls from restarting the tween; Play(true)
		// runs it forward and Play(false) runs it backward.
		if (showingLeft != state)
		{
			showingLeft = state;
			if (left)
			{
				left.Play(state);
			}
		}
	}

	public void showRight(bool state)
	{
		if (showingRight != state)
		{
			showingRight = state;
			if (right)
			{
				right.Play(state);
			}
		}
	}

	public void HideArrows()
	{
		if (leftButton)
		{
			NGUITools.SetActive(leftButton, false);
		}

		if (rightButton)
		{
			NGUITools.SetActive(rightButton, false);
		}
	}

	public void ScrollLeft()
	{
		float snapsize = scrollAmount;
		// Example with scrollAmount 500 and no offset: from x = -1230 the sum -730 is cut to -500,
		// so the panel springs 730 to the right.
		float movePosition = GetNearest(this.draggablePanel.transform.localPosition.x + snapsize, snapsize) + startingXOffset;
		SpringPanel.Begin(this.draggablePanel.gameObject, new Vector3(movePosition, this.draggablePanel.transform.localPosition.y, 0), momentumAmount);
	}

	public void ScrollRight()
	{
		float snapsize = scrollAmount;
		float movePosition = GetNearest(this.draggablePanel.transform.localPosition.x - snapsize, snapsize) + startingXOffset;
		SpringPanel.Begin(this.draggablePanel.gameObject, new Vector3(movePosition, this.draggablePanel.transform.localPosition.y, 0), momentumAmount);
	}

	public float GetNearest(float num, float nearest)
	{
		// C# % keeps the sign of the dividend, so this cuts toward zero: 730 gives 500 and -730
		// gives -500.
		return num - num % nearest;
	}

	private void OnLevelLoadingSoon()
	{
		HideArrows();
	}

	private void onChangeAspect()
	{
		UICenterOnTarget centerOnTarget = centerOnChild.gameObject.GetComponent<UICenterOnTarget>();
		// childCount / 2 is the middle index, so 5 children give index 2; with fewer than two
		// children nothing is recentered.
		if ((centerOnChild.transform.childCount / 2) > 0)
		{
			centerOnTarget.RecenterOnGameObject(centerOnChild.transform.GetChild(centerOnChild.transform.childCount / 2).gameObject);
		}

	}
}
