/*
 * Switches a UIGrid, and an optional drag panel and clip panel, between portrait and landscape
 * settings chosen by UISavedLayoutsManager.currentLayoutType. The settings are applied at Start,
 * on each RaiseLayoutChanged event while the component is enabled, and on re-enable after Start.
 * The grid must be assigned; the two panels may be null.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

public class UIGridOrientation : MonoBehaviour {
	public int landscapeMaxPerLine = 3;
	public int portraitMaxPerLine = 3;
	public UIGrid.Arrangement portraitView = UIGrid.Arrangement.Vertical;
	public UIGrid.Arrangement landscapeView = UIGrid.Arrangement.Horizontal;
	
	public float widthPortrait;
	public float heightPortrait;
	public float widthLandscape;
	public float heightLandscape;
	public UIGrid grid = null;
	public UIDraggablePanel dragPanel = null;
	public UIPanel panel = null;

	public Vector3 dragScalePortrait = Vector3.up;
	public Vector3 dragScaleLandscape = Vector3.right;
	
	public Vector4 panelClipPosLandscape = Vector4.zero;
	public Vector4 panelClipPosPortait = Vector4.zero;
	
	private bool initialized = false;

	void Start(){
		OnLayoutChange();
		initialized = true;
	}

	void OnEnable () {
		gameObject.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged, 1);
		// The first OnEnable runs before Start, which applies the layout itself, so only later
		// enables reapply it, and only when a drag panel is set.
		if(dragPanel != null && initialized) {
			OnLayoutChange();
		}
	}

	void HandleOnLayoutChanged(IEventObject obj) {
		OnLayoutChange();
	}

	void OnLayoutChange(){
		if (dragPanel != null) {
			dragPanel.scale = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? dragScalePortrait : dragScaleLandscape;
		}
		grid.maxPerLine = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? portraitMaxPerLine : landscapeMaxPerLine;
		grid.arrangement = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? portraitView : landscapeView;
		grid.cellWidth = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? widthPortrait : widthLandscape;
		grid.cellHeight = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? heightPortrait : heightLandscape;
		
		if(panel != null){
			panel.clipRange = (UISavedLayoutsManager.currentLayoutType == UISavedLayoutType.Portrait)? panelClipPosPortait : panelClipPosLandscape;
		}
		grid.Reposition(false);
		// Repositions immediately and also flags the grid so it repositions again on its own later
		// update.
		grid.repositionNow =true;
		if (dragPanel != null) {
			dragPanel.ResetPosition();
		}
	}

	void OnDisable() {
		gameObject.RemoveEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged);
	}
}
