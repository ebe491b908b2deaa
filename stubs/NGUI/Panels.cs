// Stand-in for NGUI 2.x UIPanel, UIRoot, UIViewport and UIAnchor: panels keep alpha and clipping, the root scales to its height, anchors follow what they are anchored to.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public delegate void OnChangeDelegate();

	public OnChangeDelegate onChange;
	[SerializeField] float mAlpha = 1f;
	[SerializeField] Vector4 mClipRange = Vector4.zero;
	[SerializeField] Vector2 mClipSoftness = new Vector2(40f, 40f);

	public Transform cachedTransform { get { return transform; } }
	public float alpha { get { return mAlpha; } set { mAlpha = Mathf.Clamp01(value); } }
	public Vector2 clipSoftness { get { return mClipSoftness; } set { mClipSoftness = value; } }

	/// Clipped area in the panel's local space: centre x, y and size z, w (no clipping while the size is zero).
	public Vector4 clipRange
	{
		get { return mClipRange; }
		set { if (mClipRange != value) { mClipRange = value; if (onChange != null) onChange(); } }
	}

	/// <summary>
	/// Clipping here rests only on a positive range size, unlike NGUI, which also needs a clipping
	/// mode other than None.
	/// </summary>
	bool clipped { get { return mClipRange.z > 0f && mClipRange.w > 0f; } }

	public bool IsVisible(Vector3 worldPos)
	{
		if (!clipped) return true;
		Vector3 p = transform.InverseTransformPoint(worldPos);
		return Mathf.Abs(p.x - mClipRange.x) <= mClipRange.z * 0.5f && Mathf.Abs(p.y - mClipRange.y) <= mClipRange.w * 0.5f;
	}

	public bool IsVisible(UIWidget w)
	{
		if (w == null || !w.gameObject.activeInHierarchy) return false;
		if (!clipped) return true;
		foreach (Vector3 c in NGUIMath.WidgetCorners(w)) if (IsVisible(c)) return true;
		return false;
	}

	/// How far content spanning min..max (panel space) must move to lie within the clipped area.
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		if (!clipped) return Vector3.zero;
		// Clip softness is not taken off the area here, unlike NGUI, which shrinks the area by it
		// under soft clipping.
		float hw = mClipRange.z * 0.5f, hh = mClipRange.w * 0.5f;
		return new Vector3(Fit(min.x, max.x, mClipRange.x - hw, mClipRange.x + hw), Fit(min.y, max.y, mClipRange.y - hh, mClipRange.y + hh), 0f);
	}

	/// Moves target (at once, or by a spring) so that its widgets lie within the clipped area. Returns whether it had to move.
	public bool ConstrainTargetToBounds(Transform target, bool immediate)
	{
		if (target == null) return false;
		Bounds b = NGUIMath.CalculateRelativeWidgetBounds(transform, target);
		Vector3 offset = CalculateConstrainOffset(b.min, b.max);
		if (offset.x == 0f && offset.y == 0f) return false;
		// Only the target moves here, by SpringPosition when not immediate, unlike NGUI, which
		// also shifts the clip range back and springs with SpringPanel.
		if (immediate) target.localPosition += offset;
		else SpringPosition.Begin(target.gameObject, target.localPosition + offset, 13f);
		return true;
	}

	static float Fit(float min, float max, float areaMin, float areaMax)
	{
		bool larger = max - min > areaMax - areaMin;
		if (larger ? min > areaMin : min < areaMin) return areaMin - min;
		if (larger ? max < areaMax : max > areaMax) return areaMax - max;
		return 0f;
	}
}

public class UIRoot : MonoBehaviour
{
	static readonly List<UIRoot> list = new List<UIRoot>();

	public int manualHeight = 720;

	/// <summary>
	/// Always manualHeight, at least 2, unlike NGUI, whose pixel-perfect style uses the screen
	/// height clamped to its minimum and maximum.
	/// </summary>
	public int activeHeight { get { return Mathf.Max(2, manualHeight); } }
	public float pixelSizeAdjustment { get { return Screen.height > 0 ? (float)activeHeight / Screen.height : 1f; } }

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }

	void Update()
	{
		float size = 2f / activeHeight;
		if (transform.localScale != new Vector3(size, size, size)) transform.localScale = new Vector3(size, size, size);
	}

	internal static void Broadcast(string funcName, object param)
	{
		foreach (UIRoot r in list.ToArray()) if (r != null) r.BroadcastMessage(funcName, param, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	public bool sizeByWidth;

	Camera mCam;

	void Start()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft == null || bottomRight == null || sourceCamera == null || mCam == null) return;
		Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
		Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
		if (Screen.width <= 0 || Screen.height <= 0) return;
		Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
		float size = fullSize * (sizeByWidth ? rect.width : rect.height);
		if (rect != mCam.rect) mCam.rect = rect;
		if (mCam.orthographicSize != size) mCam.orthographicSize = size;
	}
}

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Camera uiCamera;
	public UIWidget widgetContainer;
	public Transform transformObject;
	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
	public Action onAnchor;

	/// Anchors now, as Update would, even while this object is inactive.
	public void InactiveInitialize() { Update(); }

	void Update()
	{
		Vector3 v;
		if (widgetContainer != null)
		{
			Vector3[] c = NGUIMath.WidgetCorners(widgetContainer);
			v = SidePoint(c[0], c[2]);
			v.z = transform.position.z;
			transform.position = v;
		}
		else if (transformObject != null)
		{
			v = transformObject.position;
			v.z = transform.position.z;
			transform.position = v;
		}
		else if (uiCamera != null)
		{
			Rect r = uiCamera.pixelRect;
			v = SidePoint(new Vector3(r.xMin, r.yMin), new Vector3(r.xMax, r.yMax));
			v.z = uiCamera.WorldToScreenPoint(transform.position).z;
			transform.position = uiCamera.ScreenToWorldPoint(v);
		}
		else return;
		if (onAnchor != null) onAnchor();
	}

	/// The point of side on the box min..max, moved by relativeOffset times the box size.
	Vector3 SidePoint(Vector3 min, Vector3 max)
	{
		float x = side == Side.BottomLeft || side == Side.Left || side == Side.TopLeft ? 0f : side == Side.Top || side == Side.Bottom || side == Side.Center ? 0.5f : 1f;
		float y = side == Side.BottomLeft || side == Side.Bottom || side == Side.BottomRight ? 0f : side == Side.Left || side == Side.Right || side == Side.Center ? 0.5f : 1f;
		x += relativeOffset.x;
		y += relativeOffset.y;
		return new Vector3(min.x + (max.x - min.x) * x, min.y + (max.y - min.y) * y, 0f);
	}
}
