/*
 * Scales this object uniformly so that its size keeps the same ratio to the UI root's manual
 * height for the current layout: height in layout type 0, heightPortrait otherwise. The scale is
 * worked out again on the layout-changed event, when the root's manual height changes, and when
 * refreshNow is ticked in the Inspector.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

[ExecuteInEditMode]
public class MonolithScalar : MonoBehaviour
{
	
	public bool refreshNow = false;
	
	public float height = 1080;
	public float heightPortrait = 1920;
	
	private UIRoot root;
	private float cachedManualHeight;
	
	void Start()
	{
		root = NGUITools.GetRoot ( gameObject ).GetComponent<UIRoot>();
		// The event listener is added only in play mode. In edit mode, Update's height check and
		// refreshNow are the only triggers.
		if(Application.isPlaying)
			gameObject.AddEventListener ( "RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged, 1 );
		HandleOnLayoutChanged ( null );
	}
	
	void OnDestroy(){
		if ( UISavedLayoutsManager.Instance && UISavedLayoutsManager.Instance.gameObject )
			gameObject.RemoveEventListener ( "RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged );
	}
	
	void Update(){
		// cachedManualHeight starts at 0, so the first Update always runs the scale once more and
		// stores the height.
		if ( cachedManualHeight != root.manualHeight ) {
			HandleOnLayoutChanged( null );
			cachedManualHeight = root.manualHeight;
		}
		if ( refreshNow ) {
			refreshNow = false;
			HandleOnLayoutChanged ( null );
		}
	}
	
	public void HandleOnLayoutChanged ( IEventObject obj ) {
		// For example, a manual height of 720 in layout 0 with height 1080 gives a scale of 0.667
		// on every axis.
		float scaleFactorLocal = UISavedLayoutsManager.currentLayoutType == 0 ? root.manualHeight / height : root.manualHeight / heightPortrait;
		transform.localScale = new Vector3( scaleFactorLocal, scaleFactorLocal, scaleFactorLocal );
	}
}
