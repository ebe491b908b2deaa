/*
 * Singleton that runs button-highlight tutorials. QueWindow records a type and opens the
 * TutorialWindowHandle popup, whose OnEnable calls ShowQueued to focus the matching button.
 * Focusing moves the button into the tutorial panel at z -1300, shows the panel and its
 * TutorialAnimationHandle, and blocks clicks for cancelTime seconds. A later click on the window
 * collider, or a bet selection for the bet tutorial, runs the close sequence. That sequence puts
 * the button back, reverses the tweens, plays particles and, on timers, hides the group and panel
 * and posts OnTutorialComplete. Button references that are missing get found in the scene in Awake
 * and again on the first Update.
 */
using System.Collections;
using UnityEngine;
		
public class UITutorialManager : MonoSingleton<UITutorialManager> {
	public enum E_TYPE { NONE, MAXBET, STORE }

// Editor fields
	public GameObject storeButton;
	public TutorialAnimationHandle storeButtonTutorial;

	public GameObject changeBetButton;
	public TutorialAnimationHandle changeBetTutorial;

	public GameObject maxBetButton;
	public TutorialAnimationHandle maxBetTutorial;


	public ParticleSystem phaser;
	public ParticleSystem lightPhaser;
	public TweenAlpha tweenAlphaBG;

	public BoxCollider windowBoxCollider;
	public UIPanel panel;

// Member variables
	private bool isAnimated;
	private float mTime;
	/// <summary>
	/// Seconds after Focus during which OnClick ignores clicks.
	/// </summary>
	readonly float cancelTime = 2f;
	private Transform targetParent;
	/// <summary>
	/// SetFocus saves this value and targetParent, and UnFocus restores both; isFocused allows one
	/// focused object at a time.
	/// </summary>
	private Vector3 orignialPosition = Vector3.zero;
	private int totalSpinsWithoutBetChange = 7; // How many spins should go by without a bet change to trigger the try_maxbet window
	private GameObject objectInFocus;

	private TutorialAnimationHandle activeGroup;
	private int spinsWithoutBetChange;
	private  decimal previousBetChange;

	private Vector3 colliderBoundsPos = new Vector3(0, 0, 15f);
	private Vector3 colliderBoundsNeg = new Vector3(0, 0, -100f);
	private E_TYPE queuedTutorial;
	/// <summary>
	/// Static log that gains the time and type on every QueWindow call and is printed when
	/// ShowQueued has nothing to show.
	/// </summary>
	private static string queueLog = "QUEUE LOG";
	private bool isFocused;

	private bool isInitialized;//fix for trigger evaluating OnEnable and Start in the same frame overlapping calls

	// publics
	public bool IsFocused { get { return isFocused; } }
	public E_TYPE QueuedTutorial { get { return queuedTutorial; } }
	public static string QueueLog { get { return queueLog; } }
	public static bool canShowStoreCloseTutorial = false;

	void Awake() {
		UIEventListener.Get(windowBoxCollider.gameObject).onClick += OnClick;
		previousBetChange = SlotsEngine.betLevelSelection;
		AddNotificationObservers();
		FindMissingConnections();
	}

	// Update is called once per frame
	void Update () {
		// Repeats the scene search once; only references that are still empty are looked up.
		if(!isInitialized) {
			isInitialized = true;
			FindMissingConnections();
		}

		if (isAnimated) {
			mTime -= Time.deltaTime;
			if(mTime <= 0) {
				isAnimated = false;
			}
		}
	}

	void OnClick(GameObject sender) {
		// The bet tutorial ignores window clicks and closes through OnItemPressed instead.
		if(!isAnimated && activeGroup != changeBetTutorial){
			PlayCloseAnimation();
		}
	}

	void OnStoreClose(){
		// One-shot flag, cleared before queuing, so each set queues the store tutorial once.
		if (UITutorialManager.canShowStoreCloseTutorial) {
			UITutorialManager.canShowStoreCloseTutorial = false;
			QueWindow (E_TYPE.STORE);
		}
	}

	void OnBetSelectionChange() {
		OnItemPressed(null);
	}

	void ForceCloseChangeBetTut() {
		OnItemPressed(null);
	}

	void OnItemPressed(string item) {
		changeBetTutorial.HideUI(true);
		PlayCloseAnimation();
		RegisterBetPopup(false);
	}

	void BetButtonClick(GameObject sender) {
		changeBetTutorial.HideUI(false);
	}

//Notifications
	void AddNotificationObservers() {
		NotificationCenter.DefaultCenter.AddObserver (this, "OnStoreClose");
	}

	void RegisterBetPopup(bool register) {
		if(register) {
			NotificationCenter.DefaultCenter.AddObserver (this, "OnBetSelectionChange");
		}
		else {
			// Removal waits for the end of the frame, since this call can itself come from the
			// OnBetSelectionChange notification.
			StartCoroutine(DelayedUnregister());
		}
	}

	IEnumerator DelayedUnregister() {
		yield return new WaitForEndOfFrame();
		NotificationCenter.DefaultCenter.RemoveObserver (this, "OnBetSelectionChange");
	}
		
//Queue and show window
	public void QueWindow(E_TYPE tutorialType) {
		queueLog += "\n" + Time.time + " " + tutorialType;
		queuedTutorial = tutorialType;
		// The lookup returns null for NONE, so a NONE queue is recorded but opens no window.
		if(GetTutorialBasedOnType(queuedTutorial) == null){
			Debug.LogError("[Tutorial Manager] No Tutorial listed for " + tutorialType + ". Continuing without tutorial");
			return;
		}
		ConnectionlessPopupManager.EnableWindow<TutorialWindowHandle>(0, true);
	}

	public bool ShowQueued() {
		// NONE returns false, which makes the popup deactivate itself; auto spin is cancelled only
		// on success.
		switch(queuedTutorial){
		case E_TYPE.MAXBET:
			FocusMaxBet();
			break;
		case E_TYPE.STORE:
			FocusStoreButton();
			break;
		default:
			Debug.LogError("CS::: UITutorialManager.ShowQueued error:\n" + queueLog);
			return false;
		}
		ButtonAutoSpin.Instance.CancelAutoSpin();
		return true;
	}

	public TutorialAnimationHandle GetTutorialBasedOnType(E_TYPE type){
		// Reads queuedTutorial, which QueWindow sets just before calling this.
		switch(queuedTutorial) {
		case E_TYPE.MAXBET:
			return maxBetTutorial;
		case E_TYPE.STORE:
			return storeButtonTutorial;
		default:
			return null;
		}
	}
		
//Tutorials
	public void FocusStoreButton () {
		Focus(storeButton, storeButtonTutorial);
	}

	public void FocusMaxBet() {
		Focus(maxBetButton, maxBetTutorial);
	}

	public void FocusBetButton() {
		Focus(changeBetButton, changeBetTutorial);
		// The bet observer is registered even if Focus returned early.
		RegisterBetPopup(true);
	}
		
	/// <summary>
	/// Returns without focusing for VEDGAS_GAME, for a disabled component, or while another object
	/// is focused; the request is not kept.
	/// </summary>
	void Focus(GameObject objectToFocus, TutorialAnimationHandle objectGroup) {
		if (SlotsApp.game == GlobalGameNames.GameNames.VEDGAS_GAME){
			return;
		}		
		if (enabled == false) {
			Debug.LogError("Tutorial manager component is not enabled. Please make sure that this is intended.");
			return;
		}
		if (isFocused == true) {
			Debug.Log("A tutorial object is already in focus");
			return;
		}
		
		isFocused = true;
		objectInFocus = objectToFocus;
		
		SetFocus(objectToFocus);
		
		activeGroup = objectGroup;
		SetActive(true);
		SetActiveGroup(true);

		mTime = cancelTime;
		isAnimated = true;
	}

	void SetFocus(GameObject go) {
		if(go == null) {
			return;
		}
		orignialPosition = go.transform.localPosition;
		// The button must have a parent, which UnFocus later restores.
		targetParent = go.transform.parent.transform;
		
		go.transform.parent = panel.transform;
		// Setting parent keeps the world position, so only local z changes.
		go.transform.localPosition = new Vector3(go.transform.localPosition.x, go.transform.localPosition.y, -1300);
		
		RedrawWidget(go);
	}
		
	void UnFocus(GameObject go){
		if(go == null) {
			return;
		}
		
		// A second UnFocus is a no-op, so the saved parent is not reapplied twice.
		if (isFocused == false) {
			Debug.Log("Tutorial object is already out of focus");
			return;
		}
		
		isFocused = false;
		go.transform.parent = targetParent;
		go.transform.localPosition = orignialPosition;
		targetParent = null;

		RedrawWidget(go);
	}
	
	void RedrawWidget(GameObject go) {
		// Includes inactive children, since every widget under the moved object must learn of the
		// new parent.
		UIWidget[] widgets = go.GetComponentsInChildren<UIWidget>(true);
		foreach(UIWidget widget in widgets) {
			widget.ParentHasChanged();
			widget.MarkAsChanged();
		}
	}	

	void SetActive(bool isActive) {
		NGUITools.SetActive(panel.gameObject, isActive);
		windowBoxCollider.enabled = true;

		// The store tutorial puts the collider centre at z -200, and the other tutorials use z 15.
		if(activeGroup == storeButtonTutorial){
			windowBoxCollider.center = new Vector3(0f,0f,-200f);
		} else {
			windowBoxCollider.center = colliderBoundsPos;
		}
	}
	
	void SetActiveGroup(bool isActive) {
		NGUITools.SetActive(activeGroup.gameObject, isActive );
	}

	void HideActive(){
		SetActive(false);
		NotificationCenter.DefaultCenter.PostNotification (this, "OnTutorialComplete"); 
	}

	void HideActiveGroup() {
		SetActiveGroup(false);
	}
	
	void PlayCloseAnimation(){
		// Disabled first so further clicks can't start another close.
		windowBoxCollider.enabled = false;
		UnFocus(objectInFocus);
		// Drops timers left from an earlier close so they can't fire during this one.
		CancelInvoke();
		phaser.transform.position = new Vector3(activeGroup.windowCenterNode.position.x, activeGroup.windowCenterNode.position.y, phaser.transform.position.z);
		activeGroup.PlayAll(false);
		phaser.Play();
		tweenAlphaBG.Play(false);
		ParticlePhaseOut();
	}

	void ParticlePhaseOut() {
		// Uses the star delay that PlayAll(false) just set: with duration 0.5 and delay ≈0.143,
		// the light plays at ≈0.84 s and both hides run at ≈1.04 s.
		Invoke("yieldLightPhase", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.2f);
		Invoke("HideActiveGroup", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.4f);
		Invoke("HideActive", activeGroup.starPosition.duration + activeGroup.starPosition.delay + 0.4f);
	}

	void yieldLightPhase() {
		lightPhaser.transform.position = new Vector3(activeGroup.starPosition.transform.position.x, activeGroup.starPosition.transform.position.y, lightPhaser.transform.position.z);
		lightPhaser.Play();
	}

// Tutorial specified
	private void FindMissingConnections() {
		if(!storeButton) {
			ButtonOpenStore storeButtonReference = FindObjectOfType<ButtonOpenStore>();
			if(storeButtonReference) {
				storeButton = storeButtonReference.gameObject;
				storeButtonTutorial.AnchorToTransform(storeButtonReference.transform);
			} else {
				Debug.LogError("UITutorialManager did not find store button", gameObject);
			}
		}
		if (!changeBetButton) {
			BetControls changeBetReference = FindObjectOfType<BetControls>();
			if (changeBetReference) {
			changeBetButton = changeBetReference.gameObject;
			changeBetTutorial.AnchorToTransform(changeBetReference.transform);
			} else {
				Debug.LogError("UITutorialManager did not find change bet button", gameObject);
			}
		}

		// Skipped for VEDGAS_GAME, which Focus also refuses.
		if (!maxBetButton && SlotsApp.game != GlobalGameNames.GameNames.VEDGAS_GAME) {
			MaxBetButton maxBetButtonReference = FindObjectOfType<MaxBetButton>();
			if(maxBetButtonReference) {
				maxBetButton = maxBetButtonReference.gameObject;
				maxBetTutorial.AnchorToTransform(maxBetButtonReference.transform);
			} else {
				Debug.LogError("UITutorialManager did not find Max Bet button", gameObject);
			}
		}
	}
}
