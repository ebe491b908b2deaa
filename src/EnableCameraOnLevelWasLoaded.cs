using UnityEngine;


/// sets the [enable] state of [target] camera on `OnLevelWasLoaded` session event.
public class EnableCameraOnLevelWasLoaded : MonoBehaviour {
    [SerializeField] Camera targetCamera = null;
    [SerializeField] bool enabledValue = true;
    /// <summary>
    /// Runs after every scene load, so the state is reapplied each time.
    /// </summary>
    void OnLevelWasLoaded() {
        // With no camera assigned, falls back to a Camera on this object; if there is none,
        // nothing happens.
        if (null == targetCamera) targetCamera = GetComponent<Camera>();
        if (null == targetCamera) return;
        targetCamera.enabled = enabledValue;
    }
}
