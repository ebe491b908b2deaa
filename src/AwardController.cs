/*
 * Keeps one persistent AwardController that sends the server's pending awards to
 * StoreReceiptTrigger for receipt popups, and converts between Award and ConsumableAmountPair.
 * Awards are queued when data becomes ready and again after AddAward stores new ones. The Instance
 * getter finds or creates the component, and Initialize destroys any later duplicate and marks the
 * survivor DontDestroyOnLoad.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(ServerMessageController))]
public class AwardController : OnDataReadySubscriber
{
    static bool initialized;

    private static AwardController _instance = null;
    protected override void DoOnDataReady()
    {
        TryRetrieveAwards();
        base.DoOnDataReady();
    }

    void TryRetrieveAwards()
    {
        // Queues every award in ServerHandler.Awards as an award receipt, using the award popup
        // id.
        StoreReceiptTrigger.QueueStoreAwardReceipts(
            ServerHandler.Awards,   // award objects fed from DefaultHandler<ServerHandler>.Instance    
            (int)ReceiptType.AWARD,
            false,
            (int)metaPopupId.AwardPopup);
    }

    /// <summary>
    /// Converts an award from the server into a consumable amount pair for StoreReceiptTrigger sequencing.
    /// </summary>
    public static ConsumableAmountPair GeneratePairFromAward(Award award)
    {
        // An empty kind is written back to the passed award as credits, so the caller's object
        // changes.
        if (string.IsNullOrEmpty(award.kind)) award.kind = Consumable.credits.ToString();

        Consumable consumable = Consumable.credits;

        // Any kind containing "ticket" maps to special_ticket_01. Any other kind must exactly
        // match a Consumable member name, because Enum.Parse throws otherwise.
        if (award.kind.Contains("ticket"))
        {
            consumable = Consumable.special_ticket_01;
        }
        else
        {
            consumable = (Consumable)System.Enum.Parse(typeof(Consumable), award.kind);
        }

        return new ConsumableAmountPair(consumable, award.amount, (int)AwardPurchasePoints.AWARD, ReceiptType.AWARD);
    }

    public static Award GenerateAwardFromPair(ConsumableAmountPair cap)
    {
        Award award;
        award = new Award();
        award.kind = cap.Key.ToString();
        award.amount = cap.Value;
        // The id has the form year-month-day_millisecond-random, with month and day padded to two
        // digits, for example 7 becomes "07".
        string tmpUniqueId = System.DateTime.Now.Year.ToString() + "-" + System.DateTime.Now.Month.ToString("00") + "-" + System.DateTime.Now.Day.ToString("00") + "_" + System.DateTime.Now.Millisecond + "-" + Random.Range(0, 999999999).ToString();
        award.id = tmpUniqueId;
        return award;
    }

    public void AddAward(List<ConsumableAmountPair> someAwards)
    {
        for (int q = 0; q < someAwards.Count; q++)
        {
            // Each pair becomes a new Award on the server handler, and the queue is rerun once
            // after the loop so the new awards get receipts.
            DefaultHandler<ServerHandler>.Instance.AddAward(GenerateAwardFromPair(someAwards[q]));
        }
        TryRetrieveAwards();
    }

    public static AwardController Instance
    {
        get
        {
            if (_instance == null)
            {
                // Reuses a scene instance before creating a new GameObject that holds one.
                _instance = FindObjectOfType<AwardController>();
                if (_instance == null)
                {
                    GameObject gameObject = new GameObject("AwardController");
                    _instance = gameObject.AddComponent<AwardController>();
                }
            }
            return _instance;
        }
    }

    protected override void DoAwake()
    {
        base.DoAwake();
        Initialize();
    }

    void Initialize()
    {
        // Only the first initialized instance survives; any later object carrying this component
        // is destroyed.
        if (initialized && this.gameObject != _instance.gameObject)
        {
            Destroy(this.gameObject);
            return;
        }

        _instance = this;
        // The object is detached to the root because DontDestroyOnLoad only keeps root GameObjects
        // across scene loads.
        this.gameObject.transform.parent = null;
        DontDestroyOnLoad(this.gameObject);
        initialized = true;
    }
}
