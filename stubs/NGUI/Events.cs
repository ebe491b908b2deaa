// Stand-in for NGUI 2.x UICamera and UIEventListener: events reach objects as NGUI's messages (OnPress, OnClick, ...); a tap is simulated with UICamera.SimulateClick.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Vector2 lastTouchPosition = Vector2.zero;
	public static RaycastHit lastHit;

	static GameObject mSel;

	/// The first camera that sends NGUI events, or the main camera.
	public static Camera mainCamera
	{
		get
		{
			UICamera c = FindObjectOfType<UICamera>();
			return c != null && c.GetComponent<Camera>() != null ? c.GetComponent<Camera>() : Camera.main;
		}
	}

	/// The selected object: changing it sends OnSelect(false) to the old one and OnSelect(true) to the new one.
	public static GameObject selectedObject
	{
		get { return mSel; }
		set
		{
			if (mSel == value) return;
			GameObject old = mSel;
			mSel = value;
			if (old != null) Notify(old, "OnSelect", false);
			if (mSel != null) Notify(mSel, "OnSelect", true);
		}
	}

	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy) go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
	}

	/// A touch on go as NGUI delivers it: press, select, release, then click (a touch sends no hover). Returns false when go cannot be touched
	/// (inactive, its collider disabled, or a disabled UIButton on it).
	public static bool SimulateClick(GameObject go)
	{
		return SimulatePress(go, true) && SimulatePress(go, false);
	}

	/// One half of a touch: the finger down (press, select) or up (release, click), so that a hold can last between them.
	public static bool SimulatePress(GameObject go, bool isDown)
	{
		if (go == null || !go.activeInHierarchy) return false;
		Collider col = go.GetComponent<Collider>();
		if (col != null && !col.enabled) return false;
		UIButton button = go.GetComponent<UIButton>();
		if (button != null && !button.isEnabled && isDown) return false;

		Camera cam = mainCamera;
		lastTouchPosition = cam != null ? cam.WorldToScreenPoint(go.transform.position) : Vector3.zero;
		Notify(go, "OnPress", isDown);
		if (isDown) selectedObject = go;
		else Notify(go, "OnClick", null);
		return true;
	}
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);

	public VoidDelegate onClick;

	void OnClick() { if (onClick != null) onClick(gameObject); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		if (listener == null) listener = go.AddComponent<UIEventListener>();
		return listener;
	}
}
