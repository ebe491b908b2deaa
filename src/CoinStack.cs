/*
 * Builds one pooled stack of falling coins under a spawn point and later flies them to a cash-out
 * target. FallStack sizes the stack from the reward, fills the FallingCoin pool, and starts each
 * coin's entry tween. CashOutStack then starts the exit tweens, once per fall. Every coin keeps
 * the properties instance that was passed to FallStack.
 */
using UnityEngine;
using System.Collections.Generic;


public class CoinStack: MonoBehaviour
{
    /// <summary>
    /// Settings that CoinStackManager passes to each coin. FallStack overwrites numberOfCoins and
    /// sets perCoinFallTime.
    /// </summary>
    public class CoinStackProperties
    {
        public int highLimit = 48;
        public int lowLimit = 24;
        public int numberOfCoins = 15;
        public int baseDepth = 16;
        public int randomX = 3;
        public float perCoinFallTime;
        public float coinSpacing  = 8f;
        public float totalFallDuration  = 1f;
        public float flyTime  = 0.8f;
        public float cashOutSpeed = 5f;
        public UITweener.Method easeType;
        public Vector3 fallStartOffset = new Vector3(0, 400, 0);
        public Transform cashOutTarget;
		public decimal reward;
		/// <summary>
		/// Divisor for the reward: a reward equal to this gives the full highLimit before the
		/// random trim.
		/// </summary>
		public decimal lowCreditAmount = new decimal(100000000);
    }

    public int stackID;
    int higherLimit = 48;
    int lowerLimit = 24;
    bool canCashOut = false;

    private List<FallingCoin> coins = new List<FallingCoin>();

    /// <summary>
    /// Example with limits 24 and 48 and a divisor of 100000000: a reward of 50000000 gives 0.5 ×
    /// 48 = 24 coins. A reward of 300000000 gives 144, which is clamped to 48 minus a random 1 to
    /// 9, so 39 to 47.
    /// </summary>
    public CoinStack FallStack(CoinStackProperties stackProperties)
    {
        higherLimit = stackProperties.highLimit;
        lowerLimit = stackProperties.lowLimit;

		//subtract 1 digit so it doesn't repeatedly end in the same digit
		float rewardScalar = (float)stackProperties.reward / (float) stackProperties.lowCreditAmount;
		int numberOfStack = (int)Mathf.Clamp(rewardScalar * higherLimit, lowerLimit, higherLimit - UnityEngine.Random.Range(1, 10));
		stackProperties.numberOfCoins = numberOfStack;
		
        // On a new stack with no children, every index falls through to AddCoin, so this must run
        // before coins is indexed below.
        IntegrityCheck();

        for (int i =0; i < higherLimit; i++) 
		{
			stackProperties.perCoinFallTime = stackProperties.totalFallDuration / stackProperties.numberOfCoins;

			// Coins at or beyond numberOfCoins are hidden but still get SetupEnter, so every
			// pooled coin holds the current properties.
			NGUITools.SetActive(coins[i].gameObject, i < stackProperties.numberOfCoins)  ;
			
			if(i == 0 || i == numberOfStack - 1) 
			{
				coins[i].SetupEnter(stackProperties, i);
			} 
			else 
			{
				coins[i].SetupEnter(stackProperties, i);
			}
        }

        CoinStackManager.Instance.PlayStackSound(true);

        // Arms a single CashOutStack, which clears the flag so that further calls do nothing until
        // the next fall.
        canCashOut = true;

        return this;
    }

   public void CashOutStack(Transform cashOutTargetOverride = null)
    {
        if(!canCashOut)
        {
            return;
        }

        canCashOut = false;

        for (int i = 0; i < higherLimit; i++)
        {
            coins[i].SetupExit(UITweener.Method.EaseIn, i, cashOutTargetOverride);
        }
    }

    public void SetActiveAll(bool isActive)
    {
        for (int i = 0; i < coins.Count; i++)
        {
            NGUITools.SetActive(coins[i].gameObject, isActive);
        }
    }

    void CreatePool()
    {
        for (int i = 0; i < higherLimit; i++) 
        {
            AddCoin();  
        }
    }

    FallingCoin GetOrAddFallingCoin(GameObject go)
    {
        FallingCoin fc = go.GetComponent<FallingCoin>();

        if (fc == null)
        {
            fc = go.AddComponent<FallingCoin>();
        }

        return fc;
    }

    void AddCoin()
    {
        var coin = NGUITools.AddChild(gameObject, CoinStackManager.Instance.coinPrefab.gameObject);

        coin.transform.localScale = CoinStackManager.Instance.coinPrefab.transform.localScale;

        FallingCoin fc = GetOrAddFallingCoin(coin);

        coins.Add(fc);
    }

    void IntegrityCheck()
    {
        for (int i = 0; i < higherLimit; i++)
        {
            if (gameObject.transform.childCount == higherLimit)
            {
                if (coins[i] == null)
                {
                    FallingCoin fc = GetOrAddFallingCoin(gameObject.transform.GetChild(i).gameObject);
                    coins[i] = fc;
                }
            } else {
                if (i < gameObject.transform.childCount)
                {
                    if (coins[i] == null)
                    {
                        FallingCoin fc = GetOrAddFallingCoin(gameObject.transform.GetChild(i).gameObject);  
                        coins[i] = fc;
                        
                    }
                }
                else
                {

                    AddCoin();
                }
            }
        }

       
    }
}
