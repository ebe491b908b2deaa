/*
 * On enable, opens the store if the out-of-credits flow is showing and the store camera is off, or
 * deactivates itself if that flow is not showing; each frame, it deactivates once the store camera
 * is inactive.
 */
using UnityEngine;

public class StoreQueuePlaceHolder : MonoBehaviour {

	void OnEnable(){
		if (!StoreViewUI.GetInstance().StoreCameraActive() && OOCFlow.Showing) {
			StoreViewUI.GetInstance().OpenStore ();
			PurchaseProxy.CurrentPurchasePoint = TrackerPurchasePoints.Auto_Store_Popup_OOC;
		} else if(!OOCFlow.Showing){
			NGUITools.SetActive(gameObject, false);
		}
	}

	void Update(){
		if(!StoreViewUI.GetInstance().StoreCameraActive()){
			NGUITools.SetActive(gameObject,false);
		}
	}
}
