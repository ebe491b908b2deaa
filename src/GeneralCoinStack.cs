using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pooled coin stack driven by GeneralCoinStackManager. Coins fall in on Init and fly to a cloned
/// cash-out target on CashOut.
/// </summary>
public class GeneralCoinStack : MonoBehaviour 
{
    [SerializeField] public float cashOutDelay = 0f;

    public int numberOfCoins = 15; 	  	// how many coins coming out from a particular Stack
	public int baseDepth = 16; 		  		// base Depth of the coins coming out from a particular stack
	
	public float coinSpacing = 8f; 		
	public float CashOutSpeed = 5f; // how fast the stack is cashed out
	public float flyTime = 0.8f;		
	public float fallTime = 1f; 		// total time the stack takes to fall
    public float fallInterval = 0.05f; // used to create wait between coins falling, total time divided by coins
    public Vector3 fallStartOffset = new Vector3(0, 400, 0); // used to adjust start position of the stack when it falls out after a bigwin
	
	public int randomX = 3; 			// randomX for each coin modified from the base offset(fallStartOffset.x)
	
	[System.NonSerialized] private GoEaseType fallInTweenType;
    public FlyingCoin[] coins;

    public GameObject coinPrefab;
    public Transform cashOutTarget;
	public ParticleSystem coinCollectedParticle;

	public bool chipColorChange;
    private int chipColorIndex;
	float fallIntervalTime; // total time divided by # of coins
	
	private bool ready;

    private bool firstCoinReachedDestination = false;

    private GeneralCoinStackManager GCSM;

    // coin position can be overridden, which creates an object in the cash out target's parent and destroys the duplicate later
    private GameObject myCashOutTarget;
    private Transform originalCashOutTargetPosition;

    private int coinStackIndex = 1;

    private bool initialized;

    private GameObject mCoinPrefab
    {
        get
        {
            if (coinPrefab == null) {
                // Resolved lazily from the currency theme when no prefab is assigned.
                coinPrefab = App.Configuration.storeConfig.CurrencyTheme.GetCurrencyStackPrefab().gameObject;
            }
            return coinPrefab;
        }
    }

	void Awake()
	{
		if(!initialized) CreatePool();
	}

    void Start()
    {
        // Runs on both Start and OnEnable; the clone under the target's parent is made only once.
        CheckCashOutTarget();
    }

    void OnEnable()
    {
        CheckCashOutTarget();
    }

    void CheckCashOutTarget()
    {
        if (myCashOutTarget != null) return;
        // allow the cash out target to get created if it never gets assigned 
        if (cashOutTarget == null)
        {
            GameObject target = GameObject.FindGameObjectWithTag("CoinDestinationParticle");
            if (target)
            {
                cashOutTarget = target.transform;

                // Coins fly to a hidden copy, which keeps the original target's z at this stack's
                // depth without moving the original.
                myCashOutTarget = NGUITools.AddChild(cashOutTarget.parent.gameObject);
                myCashOutTarget.transform.localPosition = cashOutTarget.transform.localPosition;
                myCashOutTarget.transform.position = new Vector3(cashOutTarget.transform.position.x, myCashOutTarget.transform.position.y, transform.position.z);
                myCashOutTarget.name = cashOutTarget.name + " clone";
                NGUITools.SetActive(myCashOutTarget, false);

                cashOutTarget = myCashOutTarget.transform;
                originalCashOutTargetPosition = myCashOutTarget.transform;

                // Scaled to 0.7 of the coin prefab, matching the size of coins flying toward it.
                cashOutTarget.localScale = mCoinPrefab.transform.localScale * .7f;
            }

        }
        else
        {
            myCashOutTarget = NGUITools.AddChild(cashOutTarget.parent.gameObject);
            myCashOutTarget.transform.localPosition = cashOutTarget.transform.localPosition;
            myCashOutTarget.transform.position = new Vector3(cashOutTarget.transform.position.x, myCashOutTarget.transform.position.y, transform.position.z);
            myCashOutTarget.name = cashOutTarget.name + " clone";
            NGUITools.SetActive(myCashOutTarget, false);

            cashOutTarget = myCashOutTarget.transform;
            originalCashOutTargetPosition = myCashOutTarget.transform;

            cashOutTarget.localScale = mCoinPrefab.transform.localScale * .7f;
        }
    }

    void CheckIntegrity() {
        // Added correct integrity checks because multiple animations can cause the stack to be depleted of its coins
        for (int i = 0; i < numberOfCoins; i++)
        {
            if (coins[i] == null)
            {
                Debug.LogError("GeneralCoinStack has flying coins missing in the coin array. Repairing Coin Pool -- KR");
                CreatePool();
                return;
            }
        }
    }

    public void CreatePool() {
        // Coins referenced when setting up JP bonus game (they are created there)
        if (gameObject.transform.childCount > 0)
        {
            // Children that already exist are adopted. The coins array must already be at least
            // childCount long, and each child needs a FlyingCoin.
            GCSM = NGUITools.FindInParents<GeneralCoinStackManager>(gameObject);
            for (int i =0; i < gameObject.transform.childCount; i++)
            {
                {
                    coins[i] = gameObject.transform.GetChild(i).GetComponent<FlyingCoin>();
                    coins[i].Init(this);
                }
            }
        }
        else {
            GCSM = NGUITools.FindInParents<GeneralCoinStackManager>(gameObject);

			if(coinCollectedParticle == null) coinCollectedParticle = MonoSingleton<GameControlUI>.Instance.scoreParticle;
            // Pool size comes from the manager's maxAmt. numberOfCoins must not exceed it, or Init
            // goes out of range.
            coins = new FlyingCoin[GCSM.maxAmt];

            for (int i = 0; i < coins.Length; i++) // creates the pool of coins to be used while cashing out 
            { 
                GameObject go = NGUITools.AddChild(gameObject, mCoinPrefab);
                coins[i] = go.GetComponent<FlyingCoin>();
                coins[i].Init(this);
            }

            // Set only on the fresh-build path. Adopting existing children leaves it false, so the
            // next Init calls CreatePool again.
            initialized = true;
        }
    }

	public void Init() // Called using SendMessage() by GeneralCoinStackManager to initialize coin stack before animating
    {
        if (!initialized)
            CreatePool();
        else
            CheckIntegrity();

        for (int i = 0; i < numberOfCoins; i++) 
        {
            // Example: fallInterval 0.05 with 15 coins gives about 0.0033 s between coins.
            fallIntervalTime = fallInterval / numberOfCoins;
            NGUITools.SetActive(coins[i].gameObject, true);

            coins[i].transform.localScale = mCoinPrefab.transform.localScale;
            coins[i].SetupEnter(UITweener.Method.Linear, fallIntervalTime, chipColorChange, i);
        }
        // Pooled coins past numberOfCoins are hidden so coins left over from a larger previous
        // stack do not show.
        for (int i = numberOfCoins; i < coins.Length; i++) 
        {
            NGUITools.SetActive(coins[i].gameObject, false);
        }
        ready = true;
    }
	
	public void CashOut()
	{
		// ready is set only by Init. Cash-out is ignored until the coins have been laid out, and a
		// second call does nothing.
		if(!ready) return;
        firstCoinReachedDestination = false;

		for (int i = 0; i < numberOfCoins; i++) 
		{
			coins[i].SetupExit(UITweener.Method.EaseIn, i);
		}
		
		ready = false;

        if (GCSM != null && GCSM.sparkles)
        {
            GCSM.sparkles.Stop();
        }

    }
	
	public void Clear() 
	{
        for (int i = 0; i < coins.Length; i++)
        { // hides all coins
            NGUITools.SetActive(coins[i].gameObject, false);
        }
    }
	
	public void PlayEffect() 
	{
        if (coinCollectedParticle)
        {
            coinCollectedParticle.Play();
        }
        // GCSM is assigned when the pool is built or when existing children are adopted.
        GCSM.FirstCoinInAStackReachedDestination();

    }
	
	public void ChangeCashOutTarget(Transform newTarget)
	{
		cashOutTarget = newTarget;
	}

	/// <summary>
	/// Restores the clone made in CheckCashOutTarget, not the tagged original.
	/// </summary>
	public void ResetToDefaultPosition()
	{
		cashOutTarget = originalCashOutTargetPosition;
	}

    public void OnCollectBonusReady()
    {
        if (GCSM.sparkles)
        {
            GCSM.sparkles.Play();
        }

        Init();
    }
}
