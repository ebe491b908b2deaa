/*
 * Drives the subscription store button. If subscriptions are switched off, it destroys itself. If
 * the player has no subscription, it offers to subscribe. Otherwise it shows when the next weekly
 * collection is due and stops taking clicks. Start checks in once, and Update then refreshes the
 * countdown every 30 frames while a subscription exists.
 */
using UnityEngine;

public class SubscriptionButton : MonoBehaviour
{
    private const int secondsToSkip = 300;
    private const int framesToSkip = 30; 

    [SerializeField] UILabel countdownLabel;
    [SerializeField]GameObject buttonContainer;

    bool collecting;
    System.DateTime lastCheckIn = System.DateTime.UtcNow;
    int currentFrame = 0;
    bool colliderDisabled;

    void Awake(){

    }
    void Start()
    {
        if(!App.Configuration.storeConfig.SubscriptionsEnabled){
            NGUITools.Destroy(gameObject);
            return;
        }
        CheckIn();
    }
    void CheckIn()
    {
        lastCheckIn = System.DateTime.UtcNow;
        if (SubscriptionHandler.Instance.CurrentSubscription == null)
        {
            countdownLabel.text = Localization.Localize("SUBSCRIBE \nAND SAVE!", "SUBSCRIBE\nAND SAVE!");
            ShowButton( true);
        }
        else
        {
            UpdateCountdown();
        }
    }

    void Update()
    {
        currentFrame++;
        // Counting frames limits the label rebuild to once every 30 frames instead of every frame.
        if (currentFrame % framesToSkip == 0 && SubscriptionHandler.Instance.CurrentSubscription != null)
        {
            UpdateCountdown();
            currentFrame = 0;
        }
    }
    void UpdateCountdown()
    {
        // Unity's overloaded bool test is also false for a label that has been destroyed.
        if (!countdownLabel){
            return;
        }
        DisableCollider();
        
        System.DateTime nextCollection = SubscriptionHandler.Instance.CurrentSubscription.LastCollected.AddDays(7);
        nextCollection = nextCollection.ToLocalTime();
        // ToLocalTime treats an Unspecified or Utc kind as UTC. The "htt" format gives the hour
        // and the AM/PM designator, so 15:00 local time becomes "3PM".
        countdownLabel.text = string.Format(Localization.Localize("subscription_at", "Subscription\n{0} at {1}"), Localization.Localize(nextCollection.DayOfWeek.ToString()), nextCollection.ToString("htt"));
    }
    void OnClick()
    {
        if(SubscriptionHandler.Instance.CurrentSubscription == null){
            ConnectionlessPopupManager.EnableWindow<SubscriptionWindow>();
            StoreViewUI.GetInstance().CloseStore();
        }
    }

    void DisableCollider()
    {
        if (colliderDisabled)
        {
            return;
        }
        // The flag makes this run once, and nothing in this class turns the collider back on.
        buttonContainer.GetComponent<Collider>().enabled = false;
        colliderDisabled = true;
    }
    void ShowButton(bool bStatus)
    {
        NGUITools.SetActive(buttonContainer, bStatus);
    }
}
