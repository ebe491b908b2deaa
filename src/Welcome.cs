/*
 * Shows a welcome or welcome-back message at most once per app session, choosing between them by a
 * visit count stored in PlayerPrefs under "timesVisited", then hides it after duration seconds.
 * The static sessionPlays counter enforces the once-per-session limit, so any later Welcome
 * instance returns early. Setting deleteKey in the inspector clears the stored count on the next
 * frame.
 */
using UnityEngine;

public class Welcome : MonoBehaviour
{
    public UILabel welcomeLabel;
    public GameObject welcomeObject;
    public ParticleSystem particleSystem;

    public int timesVisited = 0;
    public bool deleteKey = false;
    public bool disableWelcome = false;
    public float duration = 5f;

    public string welcomeKey = "welcome";
    public string welcomeBackKey = "welcome_back";

    public static int sessionPlays = 0;

    // Use this for initialization
    void Start()
    {
        if (!disableWelcome)
        {
            IncrementVisits();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (deleteKey)
        {
            // The flag is cleared first so the key is deleted only once per toggle.
            deleteKey = false;
            PlayerPrefs.DeleteKey("timesVisited");
        }
    }

    private void IncrementVisits()
    {
        if (sessionPlays > 0)
        {
            return;
        }

        timesVisited = PlayerPrefs.GetInt("timesVisited", 0);
        
        string welcomeKeyToUse = welcomeBackKey;
        // For example, a stored 0 picks welcomeKey and saves 1, and the next session reads 1,
        // picks welcomeBackKey and saves 2.
        if (timesVisited <= 0)
        {
            welcomeKeyToUse = welcomeKey;
        }
        
        ShowWelcome(Localization.Localize(welcomeKeyToUse, string.Empty, false));

        sessionPlays++;
        timesVisited++;
        PlayerPrefs.SetInt("timesVisited", timesVisited);

        if (particleSystem)
        {
            particleSystem.Play();
        }

        Invoke("HideWelcome", duration);
    }

    private void SetMessage(string message)
    {
        welcomeLabel.text = message;
    }
    
    private void ShowWelcome(string message)
    {
        SetMessage(message);
        welcomeObject.SetActive(true);
        ConnectionlessPopupManager.GetWindow<WindowQueueOccupier>().SetProxyAndEnable(welcomeObject);
    }

    private void HideWelcome()
    {
        welcomeObject.SetActive(false);
    }
}
