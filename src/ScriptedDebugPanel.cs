/*
 * Runs a debug panel that slides between a resting and a centered position and shows or hides its
 * contents. Awake builds the content and hides the object unless it is on a company device or in
 * the editor, and also tints the logo by tracking status. Start records the resting position,
 * which the reset path restores. Hiding waits 0.2 seconds through a named Invoke, and clicking the
 * cancel background resets the window.
 */
using UnityEngine;

public class ScriptedDebugPanel : MonoBehaviour
{
	#region editor param
    public UICamera camera;
    public UIDraggablePanel draggablePanel;
    public Transform draggableRoot;
    public float draggableCenterPositionX = 420f;
    private Vector3 draggableDefaultPosition;
    public UISprite logo;
    public GameObject cancelBG;
    public UIAtlas symbolsAtlas;
    public ScriptedDebugPanelContent content;
    private Color defaultLogoColor = Color.black;
    [Header("Auto Show On Company Devices")]
    public bool autoShowInLobby;
    public bool autoShowInGame;
    #endregion


    public static bool showFPSPanel = false;
    public static bool showMemoryPanel = false;
    public static bool showPauseButton = false;
    #region singleton
    private static ScriptedDebugPanel _instance = null;
    public static ScriptedDebugPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                // A panel that is found is cached here. If none exists, the getter returns null
                // and searches again on the next call.
                _instance = FindObjectOfType(typeof(ScriptedDebugPanel)) as ScriptedDebugPanel;
            }
            return _instance;
        }
    }
    #endregion

    #region unity functions
    private void Awake()
    {
        if (_instance == null)
            _instance = this;
        content.generate();

        // Awake calls UpdateWhiteListedColor next, which sets this object active again only on company devices or in the editor.
        if (!AllowedDevices.CompanyDevice() && !Application.isEditor)
        {
            NGUITools.SetActiveSelf(this.gameObject, false);
        }

        UpdateWhiteListedColor();

        NGUITools.SetActive(cancelBG, false);
        UIEventListener.Get(cancelBG.gameObject).onClick += CancelBGOnClick;

        NGUITools.SetActive(draggablePanel.gameObject, false);
    }
    // Use this for initialization
    void Start ()
    {
        draggableDefaultPosition = draggableRoot.localPosition;
        if (AllowedDevices.CompanyDevice())
        {
			// If both flags are set, the in-game check runs last. In the main menu it therefore
			// passes false and resets the window right after the lobby call showed it.
			if(autoShowInLobby){
				ShowDebugTweakPanel(Game.currentScene == Game.GameScenes.mainMenu);
			}
			if(autoShowInGame){
				ShowDebugTweakPanel(Game.currentScene == Game.GameScenes.game);
			}
        }
    }
    #endregion
    #region gui
    /// <summary>
    /// Update Logo Color & Show Panel Contents!
    /// </summary>
    public void UpdateWhiteListedColor()
    {
        // Black marks the default as not yet captured, so the logo's own color is read before any
        // tint is applied.
        if (defaultLogoColor == Color.black)
        {
            defaultLogoColor = logo.color;
        }
        if (AllowedDevices.TrackingAllowed)
        {
            logo.color = new Color(ScriptedDebugPanelContent.To(210), ScriptedDebugPanelContent.To(37), ScriptedDebugPanelContent.To(37));
        }
        else
        {
            logo.color = defaultLogoColor;
        }
        // The object is reactivated only on company devices or in the editor.
        if (AllowedDevices.CompanyDevice() || Application.isEditor)
        {
            NGUITools.SetActiveSelf(this.gameObject, true);
        }
    }

    public void CancelBGOnClick(GameObject sender)
    {
        ResetWindowPosition();
    }

    public void ShowDebugTweakPanel(bool state)
    {
        // Showing only activates the root and the camera. Hiding leaves both active: it resets the
        // window, and the draggable panel is hidden later.
        if (state)
        {
            NGUITools.SetActive(draggableRoot.gameObject, state);
            NGUITools.SetActive(camera.gameObject, state);
        }
        if (!state)
        {
            ResetWindowPosition();
        }
    }

    public void CenterWindowPosition()
    {
        ShowDebugTweakPanel(true);
        NGUITools.SetActive(draggablePanel.gameObject, true);
        NGUITools.SetActive(cancelBG, true);
        // Only X moves to the center. Y and Z come from the resting position recorded in Start.
        draggableRoot.localPosition = new Vector3(draggableCenterPositionX, draggableDefaultPosition.y, draggableDefaultPosition.z);
    }

    private void ResetWindowPosition()
    {
        NGUITools.SetActive(cancelBG, false);
        draggableRoot.localPosition = draggableDefaultPosition;
        // This cancel stops repeated resets from stacking timers. A center call within 0.2 seconds
        // does not cancel the pending hide, so the panel still closes.
        CancelInvoke("HideContents");
        Invoke("HideContents", 0.2f);
    }

    /// <summary>
    /// This method is called by name through Invoke, so renaming it stops the delayed hide.
    /// </summary>
    private void HideContents()
    {
        NGUITools.SetActive(draggablePanel.gameObject, false);
    }

    private void OnDebugTweakPanelDontShowClicked()
    {
        ScriptedDebugPanelInstantiator spdi = FindObjectOfType<ScriptedDebugPanelInstantiator>();
        if (spdi) spdi.DontShow(true);
    }

	private void NextLanguage(){
		// Steps to the next language and wraps around with modulo. For example, with three
		// languages and the current one at index 2, index becomes 3, and 3 % 3 selects index 0. If
		// no name matches, index stays 0.
		int index = 0;
		for(int i=0 ; i<Localization.instance.languages.Length;++i){
			if(Localization.instance.languages[i].name == Localization.instance.currentLanguage){
				index = i+1;
			}
		}					
		Localization.instance.currentLanguage = Localization.instance.languages[index % Localization.instance.languages.Length].name;				
		Debug.Log("Set Language to " + Localization.instance.currentLanguage);
	}
    #endregion
}
