using UnityEngine;

/// <summary>
/// This popup occupies the entirety of the screen and blocks user interaction. Lets the user know they are out of credits and needs to leave the store
/// if the user was in the store.
/// </summary>
[RequireComponent(typeof(FadeOutWhenTriggered))]
public class OutOfCreditsMessage : MonoBehaviour {
    public UILabel header;
    bool reset;
    public bool isInStore;

    private FadeOutWhenTriggered fadeOutWhenTriggered;
    public float timeToDisableSelf = 4.3f;
    public bool showStore = true;
    bool isQuitting;
    
    /// <summary>
    /// Sets the default header before the first show.
    /// </summary>
    void Awake() {
        fadeOutWhenTriggered = GetComponent<FadeOutWhenTriggered>();
        Setup(string.Empty);
    }

    public void Setup(string messageKey) {
        if (string.IsNullOrEmpty(messageKey))
            messageKey = "out_of_credits";

        header.text = Localization.Localize(messageKey);
    }

    /// <summary>
    /// Reset runs once per activation, on the first frame, because reset becomes false again when
    /// the object is disabled or fades.
    /// </summary>
    void Update()
    {
        if (!reset)
        {
            Reset();
        }
    }

    /// <summary>
    /// Dispose of self gameObject will be set inactive.  
    /// </summary> 
    void DisableSelf() {
        fadeOutWhenTriggered.FadeOut();
        reset = false;
    }
    void OnDisable() {
        reset = false;
        // While quitting, only pending invokes are cancelled; otherwise the header goes back to
        // the default text so the next show does not keep an old message.
        if (isQuitting)
            CancelInvoke();
        else
            header.text = Localization.Localize("out_of_credits");  // Hack cause of bug if you go out of credits in a super rapid-fire way
    }
    void OnApplicationQuit() {
        isQuitting = true;
    }

    /// <summary>
    /// Restarts the auto-close timer and, during an OOC flow, queues the store placeholder window.
    /// </summary>
    void Reset()   // invoked from update
    {
        this.CancelInvoke();
        reset = true;
        if (OOCFlow.Showing)
            ConnectionlessPopupManager.EnableWindow<StoreQueuePlaceHolder>((int)metaPopupId.StoreButton, true);
        Invoke("DisableSelf", timeToDisableSelf);
    }

}
