/*
 * Opens the store's buy window for the configured category and special mode when clicked, and
 * records a buy-button tracking event. During play each button listens for spin notifications,
 * disabling itself when a spin starts and possibly re-enabling when it ends. Static helpers switch
 * every such button in the scene on or off at once.
 */
using UnityEngine;

/// <summary>
/// Opens the shop
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof (UIButton))]
public class ButtonOpenStore : MonoBehaviour {
	
	public Consumable category;
	public UISavedLayoutType layout;
    
    public string specialMode = "none";

	private UIButton _button;
	/// <summary>
	/// Caches the sibling UIButton on first access; RequireComponent makes sure one exists on the
	/// object.
	/// </summary>
	public UIButton button {
		get {
			if (!_button) {
				_button = gameObject.GetComponent<UIButton>();
			}
			return _button;
		}
	}
	
	void Awake() {
        // The component also runs in edit mode, so observers are registered only during play.
        if(Application.isPlaying){
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
        }
	}
	
	void OnClick() {
        StoreController.GetInstance().ShowBuyWindow(category, this.specialMode);
		App.Tracker.track(Events.BUY_BUTTON);
	}
	
	void OnSpinStarted() {
		button.isEnabled = false;
	}
	
	void OnSpinEnded() {
		// Re-enabled only when the next spin is a normal one (or none is queued); otherwise the button stays
		// disabled until a later spin ends.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NORMAL || MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.NONE) {
			button.isEnabled = true;
		}
	}
	
	public static void DisableAll() {
		SetActiveAll(false);
	}

	public static void EnableAll() {
		SetActiveAll(true);
	}

	/// <summary>
	/// FindObjectsOfType returns only active objects, so buttons on inactive objects keep their
	/// state; an object without a UIButton is logged instead of throwing.
	/// </summary>
	private static void SetActiveAll(bool state) {
		ButtonOpenStore[] buttons = FindObjectsOfType(typeof(ButtonOpenStore)) as ButtonOpenStore[];
		
		foreach (ButtonOpenStore bos in buttons) {
			if (bos.button != null) {
				bos.button.isEnabled = state;
			} else {
			    Debug.LogError("No UIButton found on object " + bos.gameObject.name);
			}
		}
	}
}
