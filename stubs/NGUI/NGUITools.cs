// Stand-in for NGUI 2.x NGUITools and NGUIMath: activation, child creation, lookups and widget bounds over the stand-in engine.
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
	static float mGlobalVolume = -1f;

	public static float soundVolume
	{
		get { if (mGlobalVolume < 0f) mGlobalVolume = PlayerPrefs.GetFloat("Sound", 1f); return mGlobalVolume; }
		set { if (mGlobalVolume != value) { mGlobalVolume = value; PlayerPrefs.SetFloat("Sound", value); } }
	}

	public static AudioSource PlaySound(AudioClip clip) { return PlaySound(clip, 1f, 1f); }

	/// Plays clip once on the listener's audio source, at volume times soundVolume.
	public static AudioSource PlaySound(AudioClip clip, float volume, float pitch)
	{
		volume *= soundVolume;
		if (clip == null || volume <= 0.01f) return null;
		AudioListener listener = Object.FindObjectOfType<AudioListener>();
		GameObject host = listener != null ? listener.gameObject : Camera.main != null ? Camera.main.gameObject : null;
		if (host == null) return null;
		AudioSource source = host.GetComponent<AudioSource>();
		if (source == null) source = host.AddComponent<AudioSource>();
		source.pitch = pitch;
		source.PlayOneShot(clip, volume);
		return source;
	}

	/// Activates go and, when all its children are inactive, them too, recursively; deactivates go alone.
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null) return;
		if (state) Activate(go.transform);
		else go.SetActive(false);
	}

	static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		for (int i = 0; i < t.childCount; ++i) if (t.GetChild(i).gameObject.activeSelf) return;
		for (int i = 0; i < t.childCount; ++i) Activate(t.GetChild(i));
	}

	public static void SetActiveSelf(GameObject go, bool state) { if (go != null) go.SetActive(state); }
	public static bool GetActive(GameObject go) { return go != null && go.activeInHierarchy; }

	public static void SetActiveChildren(GameObject go, bool state)
	{
		if (go == null) return;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetActive(t.GetChild(i).gameObject, state);
	}

	public static GameObject AddChild(GameObject parent)
	{
		GameObject go = new GameObject();
		if (parent != null) Attach(go, parent);
		return go;
	}

	/// Instantiates prefab under parent with a reset local transform and the parent's layer.
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (go != null && parent != null) Attach(go, parent);
		return go;
	}

	/// The game's variant with an extra flag; the child is placed as by AddChild(parent, prefab) either way.
	public static GameObject AddChild(GameObject parent, GameObject prefab, bool flag) { return AddChild(parent, prefab); }

	public static T AddChild<T>(GameObject parent) where T : Component
	{
		GameObject go = AddChild(parent);
		go.name = typeof(T).Name;
		return go.AddComponent<T>();
	}

	public static T AddWidget<T>(GameObject go) where T : UIWidget
	{
		int depth = 0;
		foreach (UIWidget w in go.GetComponentsInChildren<UIWidget>(true)) depth = Mathf.Max(depth, w.depth + 1);
		T widget = AddChild<T>(go);
		// The new widget keeps the local scale of one that AddChild gives it. NGUI's AddWidget
		// instead sets the local scale to 100 by 100 by 1.
		widget.depth = depth;
		return widget;
	}

	static void Attach(GameObject go, GameObject parent)
	{
		Transform t = go.transform;
		t.parent = parent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		go.layer = parent.layer;
	}

	public static void Destroy(Object obj)
	{
		if (obj == null) return;
		if (obj is GameObject go) go.transform.parent = null;
		// Object.Destroy is used whether or not the game is playing, unlike NGUI, which calls
		// Object.DestroyImmediate outside play mode.
		Object.Destroy(obj);
	}

	public static void Destroy(Object obj, bool flag) { Destroy(obj); }

	public static void DestroyImmediate(Object obj) { if (obj != null) Object.DestroyImmediate(obj); }

	/// The object's path from its root, in quotes, as NGUI prints it.
	public static string GetHierarchy(GameObject obj)
	{
		if (obj == null) return "\"\"";
		string path = obj.name;
		for (Transform t = obj.transform.parent; t != null; t = t.parent) path = t.name + "/" + path;
		return "\"" + path + "\"";
	}

	public static void SetLayer(GameObject go, int layer)
	{
		go.layer = layer;
		Transform t = go.transform;
		for (int i = 0; i < t.childCount; ++i) SetLayer(t.GetChild(i).gameObject, layer);
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		if (go == null) return null;
		for (Transform t = go.transform; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null) return comp;
		}
		return null;
	}

	public static GameObject GetRoot(GameObject go) { return go == null ? null : go.transform.root.gameObject; }

	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		foreach (Camera cam in Object.FindObjectsOfType<Camera>()) if ((cam.cullingMask & mask) != 0) return cam;
		return null;
	}
}

public static class NGUIMath
{
	/// World-space corners of a widget: bottom-left, top-left, top-right, bottom-right.
	internal static Vector3[] WidgetCorners(UIWidget w)
	{
		Vector2 size = w.relativeSize, offset = w.pivotOffset;
		float left = offset.x * size.x, top = offset.y * size.y;
		Transform t = w.cachedTransform;
		return new[] {
			t.TransformPoint(new Vector3(left, top - size.y, 0f)), t.TransformPoint(new Vector3(left, top, 0f)),
			t.TransformPoint(new Vector3(left + size.x, top, 0f)), t.TransformPoint(new Vector3(left + size.x, top - size.y, 0f)) };
	}

	public static Bounds CalculateRelativeWidgetBounds(Transform trans) { return CalculateRelativeWidgetBounds(trans, trans); }

	/// Bounds of the active widgets under child, in root's local space.
	public static Bounds CalculateRelativeWidgetBounds(Transform root, Transform child)
	{
		bool any = false;
		Vector3 min = Vector3.zero, max = Vector3.zero;
		foreach (UIWidget w in child.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in WidgetCorners(w))
			{
				Vector3 p = root.InverseTransformPoint(c);
				if (!any) { min = max = p; any = true; }
				else { min = Vector3.Min(min, p); max = Vector3.Max(max, p); }
			}
		}
		Bounds b = new Bounds(min, Vector3.zero);
		if (any) b.Encapsulate(max);
		return b;
	}
}
