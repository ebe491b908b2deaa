/*
 * Snaps a draggable panel to whole pages of snapSize when a press ends, keeping the page within
 * minPage..maxPage, and moves the panel to defaultPage at start.
 */
using UnityEngine;

public class DragPanelSnap : MonoBehaviour
{
	public UIDraggablePanel dragPanel;
	public int snapSize = 320;
	public int snapOffset;
	public int minPage = 2;
	public int maxPage = 6;
	public float snapMomentum = 25f;

	public int defaultPage = 1;

	private int page;

	// Use this for initialization
	public void Start()
	{
		if (!dragPanel)
		{
			dragPanel = GetComponent<UIDraggablePanel>();
		}

		OnPress(false);

		Vector3 pos = dragPanel.transform.localPosition;
		pos.x = getPageCoords(defaultPage);
		SpringPanel.Begin(dragPanel.gameObject, pos, snapMomentum);
	}

	public void OnPress(bool isPressed)
	{
		if (!isPressed && dragPanel != null)
		{
			Vector3 pos = dragPanel.transform.localPosition;
			pos.x = getPage(pos.x) + snapOffset;
			SpringPanel sp = SpringPanel.Begin(dragPanel.gameObject, pos, snapMomentum);
		}
	}

	public int getPage(float pos)
	{
		// Example with snapSize 320: x = -1000 gives -3.125, which rounds to -3, so page 3 is
		// returned as -960; the caller adds snapOffset.
		int pg = (int)-Mathf.Round(pos / snapSize);
		pg = Mathf.Clamp(pg, minPage, maxPage);
		return pg * -snapSize;
	}

	public int getPageCoords(int pg)
	{
		// Unlike getPage, this doesn't clamp, so the default defaultPage of 1 lands below the
		// default minPage of 2.
		return pg * -snapSize + snapOffset;
	}
}
