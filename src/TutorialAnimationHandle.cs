/*
 * Plays a tutorial callout's star, window and colour tweens and keeps the star's path tied to
 * pointA. Awake caches the forward delays and durations, because reverse playback overwrites them
 * and the next forward play restores them. While enabled, the component listens for
 * RaiseLayoutChanged and recomputes the star tween endpoints, and it also recomputes them before
 * each star play. Every frame, the window tail follows pointA horizontally within a clamped local
 * range.
 */
using UnityEngine;
using Com.EpixCode.Util.Events.EpixEvents;

public class TutorialAnimationHandle : MonoBehaviour {

	public float xOffset = -20;

	public TweenPosition starPosition;
	public TweenScale windowScale;
	public TweenColor starColor;

	public Transform pointA;
	public UIAnchor pointAnchor;
	public GameObject windowTail;
	public Transform windowCenterNode;

	public Transform baseLineTop;
	public Transform baseLineBottom;
	public UIWidget background;

	float starPosDelay;
	float starPosDuration;
	float windowScaleDelay;
	float windowScaleDuration;
	float starColorDelay;

	float yOffset;

	void Awake() {
		starPosDelay = starPosition.delay;
		starPosDuration = starPosition.duration;
		windowScaleDelay = windowScale.delay;
		starColorDelay = starColor.delay;
		windowScaleDuration = windowScale.duration;

		// The background height in this object's space: relativeSize.y times both scales, e.g. 1 ×
		// 80 × 1 = 80; RepositionPointB uses it to lift the bottom baseline.
		yOffset = background.relativeSize.y * background.cachedTransform.localScale.y * transform.localScale.y;
	}

	void OnDisable() {
		gameObject.RemoveEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged);
	}

	void OnEnable() {
		gameObject.AddEventListener("RaiseLayoutChanged", UISavedLayoutsManager.Instance.gameObject, HandleOnLayoutChanged, 1);
		// Computes the endpoints right away, since no layout event may arrive before the first
		// play.
		HandleOnLayoutChanged(null);
	}
	
	void Update() {
		UpdateWindowTail();
	}

	//when the layout does, need to adjust points
	void HandleOnLayoutChanged(IEventObject obj) {
		// Divides pointA's local position by this object's scale on each axis, e.g. x 100 at scale
		// 2 gives 50.
		starPosition.from = new Vector3(pointA.localPosition.x/transform.localScale.x, pointA.localPosition.y/transform.localScale.y, pointA.localPosition.z/transform.localScale.z);
		RepositionPointB();
	}

	void RepositionPointB() {
		// For pointA at (100, -50) with xOffset -20 and scale 1: x is 80, y is the bottom baseline
		// plus yOffset because pointA is below 0, and z is 0.
		Vector3 v = new Vector3(
			pointA.transform.localPosition.x/transform.localScale.x + xOffset/transform.localScale.x, 
			((pointA.transform.localPosition.y > 0) ? baseLineTop.transform.localPosition.y : (baseLineBottom.transform.localPosition.y+yOffset))
			/transform.localScale.y, 0f);
		starPosition.to = v;
	}

	public void PlayAll(bool forward) {
		PlayWindowScale(forward);
		PlayStarPosition(forward);
		PlayStarColor(forward);
	}

	public void HideUI(bool isActive) {
		NGUITools.SetActive(gameObject, isActive);
	}

	public void PlayStarPosition(bool forward) {
		HandleOnLayoutChanged(null);
		// In reverse this reads the window delay that PlayWindowScale has just set to 0.2, giving
		// 0.2 / 1.4 ≈ 0.143, so PlayAll must play the window first.
		starPosition.delay = (forward) ? starPosDelay : windowScale.delay/1.4f;
		// Both branches restore the cached duration.
		starPosition.duration = (forward) ? starPosDuration : starPosDuration;
		starPosition.Play(forward);
	}

	public void PlayWindowScale(bool forward) {
		// In reverse the window waits 0.2 s and then collapses in 0.01 s.
		windowScale.delay = (forward) ? windowScaleDelay : 0.2f;
		windowScale.duration = (forward) ? windowScaleDuration : 0.01f;
		windowScale.Play(forward);
	}

	public void PlayStarColor(bool forward) {
		// In reverse, the colour tween waits for the window's cached forward delay.
		starColor.delay = (forward) ? starColorDelay : windowScaleDelay;
		starColor.Play(forward);
	}

	//handles the tail, clamping it from going to far off window and following the star
	void UpdateWindowTail() {
		// The world-x copy comes first, so the local clamp to 41–325 that follows takes
		// precedence.
		windowTail.transform.position = new Vector3(pointA.transform.position.x, windowTail.transform.position.y, windowTail.transform.position.z);
		windowTail.transform.localPosition = new Vector3(Mathf.Clamp(windowTail.transform.localPosition.x, 41, 325), 0, 0);
	}

	public void AnchorToTransform(Transform t) {
		pointAnchor.transformObject = t;
		pointAnchor.InactiveInitialize();
	}

	/// <summary>
	/// Depth-first search that stops once a container is set: a widget on t wins before its
	/// children, and earlier children win before later ones.
	/// </summary>
	public void AnchorToClosestWidget(Transform t) {
		if(pointAnchor.widgetContainer != null) {
			return;
		}

		UIWidget widget = t.GetComponent<UIWidget>();

		//if it's found it
		if(widget != null) {
			pointAnchor.widgetContainer = widget;
			pointAnchor.InactiveInitialize();
			return;
		}


		//if it hasn't, loop through children
		if(pointAnchor.widgetContainer == null) {
			for(int i = 0; i < t.childCount; ++i) {
				if(pointAnchor.widgetContainer != null) {
					break;
				}
				AnchorToClosestWidget(t.GetChild(i));
			}
		}
	}
}
