/*
 * Clones the scene's player credits stat view, found by tag, under a chosen parent. The clone
 * starts hidden, and its store buttons are destroyed or made unclickable. SetStatViewActive shows
 * or hides the clone and builds it first if needed. With matchStatScreenPosition, the clone is
 * anchored to the original's screen position, re-anchored whenever the original moves, and rebuilt
 * after a scene change. While hidden, the clone refreshes on player-stat and server-data
 * notifications.
 */
using UnityEngine;

public class StatViewReplicator : MonoBehaviour
{
	public GameObject StatViewDuplicateParent;
	private GameObject StatViewDuplicateObject;
	[System.NonSerialized]public CurrencyStatView StatViewDuplicate;
	public bool matchStatScreenPosition;
	public bool holdDisplayValue = false;

	private WorldToScreenSpaceAnchor StatsViewAnchor;
	[SerializeField] private bool fullyDestroyStoreButtons = true;
	[SerializeField] private bool disableStoreButtons = true;

	private GameObject _currencyStatView;
	/// <summary>
	/// Caches the tagged object. Unity's null check means a destroyed one is searched for again.
	/// </summary>
	private GameObject CurrentSceneStatView
	{
		get
		{
			if (_currencyStatView == null)
			{
				_currencyStatView = GameObject.FindGameObjectWithTag("PlayerCreditsStatView");
			}

			if (_currencyStatView == null)
			{
				return null;
			}

			return _currencyStatView;
		}
	}

	private bool initialized = false;
	private Vector3 lastMatchedPosition = Vector3.zero;
	/// <summary>
	/// Scene name at the last build, which Init compares to detect a scene change.
	/// </summary>
	private string sceneInitialized = string.Empty;

	private void Awake()
	{
		Init();
	}

	private void Init()
	{
		// After a scene change with position matching on, the old clone is destroyed and rebuilt,
		// but only if the new scene has a stat view. Otherwise the old clone is kept.
		if (initialized && matchStatScreenPosition && sceneInitialized != Application.loadedLevelName)
		{
			if (CurrentSceneStatView == null)
			{
				return;
			}

			GameObject.Destroy(StatViewDuplicateObject);
			StatsViewAnchor = null;
			initialized = false;
		}

		if (initialized)
		{
			return;
		}

		if (CurrentSceneStatView == null)
		{
			return;
		}


		// The clone is created beside the original, then moved under StatViewDuplicateParent,
		// which defaults to this object.
		StatViewDuplicateObject = NGUITools.AddChild(CurrentSceneStatView.transform.parent.gameObject, CurrentSceneStatView);

		if (StatViewDuplicateParent == null)
			StatViewDuplicateParent = gameObject;

		StatViewDuplicateObject.transform.parent = StatViewDuplicateParent.transform;


		if (SlotsApp.game == GlobalGameNames.GameNames.SLOTS_2X)
		{
			NGUITools.SetActive(StatViewDuplicateParent.transform.GetChild(0).gameObject, false);
		}

		// Layer and tag follow the parent. Unless the parent carries the same tag, the tag search
		// for the original never returns the clone.
		NGUITools.SetLayer(StatViewDuplicateObject, StatViewDuplicateParent.layer);
		StatViewDuplicateObject.tag = StatViewDuplicateParent.tag;


		// The anchor uses the original's camera as its world camera and the clone's camera as its
		// screen camera, positions once, and ignores z. lastMatchedPosition records where the
		// original stood, so Update re-anchors only after the original moves.
		if (matchStatScreenPosition && lastMatchedPosition != CurrentSceneStatView.transform.position)
		{
			var bigCam = CurrentSceneStatView.transform.GetComponentInParent<Camera>();
			var lilCam = StatViewDuplicateObject.transform.GetComponentInParent<Camera>();

			StatsViewAnchor = StatViewDuplicateObject.AddComponent<WorldToScreenSpaceAnchor>();
			StatsViewAnchor.anchorTo = CurrentSceneStatView.transform;
			StatsViewAnchor.screenCamera = lilCam;
			StatsViewAnchor.worldCamera = bigCam;
			StatsViewAnchor.ignoreZ = true;
			StatsViewAnchor.doOnce = true;

			StatViewDuplicateObject.transform.localPosition = new Vector3(StatViewDuplicateObject.transform.localPosition.x, StatViewDuplicateObject.transform.localPosition.y, 0);
			lastMatchedPosition = CurrentSceneStatView.transform.position;
		}
		else
		{
			StatViewDuplicateObject.transform.localPosition = Vector3.zero;
			StatViewDuplicateObject.transform.localScale = Vector3.one;
		}

		StatViewDuplicateObject.AddComponent<UIPanel>();
		// Relies on the cloned object carrying a CurrencyStatView.
		StatViewDuplicate = StatViewDuplicateObject.GetComponent<CurrencyStatView>();

		StatViewDuplicate.SetHoldDisplayValue(holdDisplayValue);

		if (fullyDestroyStoreButtons || disableStoreButtons)
		{
			var allStoreButtons = StatViewDuplicateObject.GetComponentsInChildren<ButtonOpenStore>(true);

			if (allStoreButtons != null && allStoreButtons.Length > 0)
			{
				for (int i = 0; i < allStoreButtons.Length; i++)
				{
					// When fullyDestroyStoreButtons is set, a button with no UISprite on its own
					// object is destroyed; every other button only loses its collider. Example:
					// with both flags set, a button that has a sprite keeps its object but gets
					// its collider disabled.
					if (fullyDestroyStoreButtons && allStoreButtons[i].gameObject.GetComponent<UISprite>() == null)
					{
						NGUITools.Destroy(allStoreButtons[i].gameObject);
					}
					else
					{
						allStoreButtons[i].GetComponent<Collider>().enabled = false;
					}
				}
			}
		}

		// The clone starts hidden until SetStatViewActive shows it.
		NGUITools.SetActive(StatViewDuplicateObject, false);
		initialized = true;
		sceneInitialized = Application.loadedLevelName;

		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnServerDataReceived");
	}

	/// <summary>
	/// Re-anchors the clone whenever the original has moved since the last match.
	/// </summary>
	private void Update()
	{
		if (CurrentSceneStatView == null || StatViewDuplicateObject == null)
		{
			return;
		}

		if (matchStatScreenPosition && lastMatchedPosition != CurrentSceneStatView.transform.position)
		{
			var bigCam = CurrentSceneStatView.transform.GetComponentInParent<Camera>();
			var lilCam = StatViewDuplicateObject.transform.GetComponentInParent<Camera>();

			StatsViewAnchor = StatViewDuplicateObject.AddComponent<WorldToScreenSpaceAnchor>();
			StatsViewAnchor.anchorTo = CurrentSceneStatView.transform;
			StatsViewAnchor.screenCamera = lilCam;
			StatsViewAnchor.worldCamera = bigCam;
			StatsViewAnchor.ignoreZ = true;
			StatsViewAnchor.doOnce = true;

			StatViewDuplicateObject.transform.localPosition = new Vector3(StatViewDuplicateObject.transform.localPosition.x, StatViewDuplicateObject.transform.localPosition.y, 0);
			lastMatchedPosition = CurrentSceneStatView.transform.position;
		}
	}

	private void UpdatePlayerStats()
	{
		QuickUpdateStatView();
	}
	private void OnServerDataReceived()
	{
		QuickUpdateStatView();
	}

	/// <summary>
	/// Only a hidden clone is forced to refresh, so it shows the current value the next time it is
	/// shown.
	/// </summary>
	private void QuickUpdateStatView()
	{
		if (!StatViewDuplicate.gameObject.activeInHierarchy)
		{
			StatViewDuplicate.ForceUpdate();
		}
	}

	/// <summary>
	/// Calls Init first, so a clone that could not be built at Awake (no stat view yet) is built
	/// now. It returns if there is still none.
	/// </summary>
	public void SetStatViewActive(bool active, bool holdValueBeforeEnable = false)
	{
		Init();
		if (StatViewDuplicateObject == null)
		{
			return;
		}

		if (StatsViewAnchor != null)
		{
			// The anchor runs only while its target still exists.
			StatsViewAnchor.enabled = StatsViewAnchor.anchorTo != null;
			StatsViewAnchor.doOnce = StatsViewAnchor.anchorTo != null;
		}


		// With holdValueBeforeEnable, the displayed value is frozen before activation and released
		// 0.15 s later.
		if (holdValueBeforeEnable)
		{
			StatViewDuplicate.SetHoldDisplayValue(true);
		}

		NGUITools.SetActive(StatViewDuplicateObject, active);

		if (holdValueBeforeEnable)
		{
			Invoke("DelayedUnSetHoldDisplayValue", 0.15f);
		}
	}

	private void DelayedUnSetHoldDisplayValue()
	{
		StatViewDuplicate.SetHoldDisplayValue(false);
	}

	/// <summary>
	/// Cancels a pending hold release, releases the hold and hides the clone. It is skipped until
	/// the first successful build.
	/// </summary>
	private void OnDisable()
	{
		if (!initialized)
		{
			return;
		}

		CancelInvoke();
		StatViewDuplicate.SetHoldDisplayValue(false);
		SetStatViewActive(false, false);
	}
}
