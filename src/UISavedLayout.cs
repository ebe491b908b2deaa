using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

/* 
 * This script can be added to a GameObject or Prefab to give it
 * special UI layout powers!
 * 
 * Add a component script for something specific, like UISavedFrameSprite.
 * 
 * The component listens to the Layouts Manager and adjusts for Portrait/Landscape.
 */

//inherit for most behaviors.
//does the links - each script will have to include its own 'OnLayoutChanged' and move it's variables around accordingly
[ExecuteInEditMode]
[AddComponentMenu("UISavedLayouts/Internal/UI Saved Layout (Base Class)")]
public class UISavedLayout : MonoBehaviour {
	/// <summary>
	/// Runs the first layout from OnEnable; Start runs it again after the whole scene has woken up.
	/// </summary>
	private bool firstEnable = true;
	// Use this for initialization
	protected virtual void Awake () {
		//if we didn't get hooked into a manager, go away.
		if(UISavedLayoutsManager.Instance == null) {
			// Outside the editor, with no layouts manager, the component removes itself; in the
			// editor it stays so the layout can be previewed.
			if(!Application.isEditor) {
				Destroy(this);
			}
			return;
		}
	}

	void HandleOnLayoutChanged(IEventObject obj) {
		OnLayoutChanged();
	}

	protected virtual void OnEnable () {
		// Listeners are used only in play mode and only when a manager exists, matching the
		// removal in OnDisable.
		if(Application.isPlaying && null != UISavedLayoutsManager.Instance) {
			gameObject.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged, 1);
		}
		if(firstEnable) {
			if(UISavedLayoutsManager.Instance == null && !Application.isEditor) {
				DestroyImmediate(this);
				return;
			}
			OnLayoutChanged();
			firstEnable = false;
		}
	}

	void Start () {
		OnLayoutChanged();
	}

	public virtual void OnLayoutChanged() {
		Reposition(UISavedLayoutsManager.currentLayoutType);
	}

	/// <summary>
	/// Subclasses override this to apply their saved values for the given layout.
	/// </summary>
	protected virtual void Reposition(UISavedLayoutType layout) {

	}

	protected virtual void OnDisable() {
		if(Application.isPlaying && null != UISavedLayoutsManager.Instance) {
			gameObject.RemoveEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged);
		}	
	}	

	protected virtual void OnDestroy() {
	}
}
