/*
 * Singleton that creates one CoinStack per spawn point, starts their falls and cash-outs, and
 * plays the shared stack sounds. Stacks are keyed by the spawn Transform's instance ID and are
 * reused when the same point is given again. Any cash-out call arms canPostUpdate; the first
 * exiting coin with index 0 then calls UpdatePlayerStats, which posts once and disarms it. The
 * decimal overloads fill a fresh CoinStackProperties from the editor defaults before delegating.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;


public class CoinStackManager : MonoSingleton<CoinStackManager>
{
    #region Editor Fields
    [SerializeField, Header("Audio")] 
    public AudioClip coinEndSound; // played when the last coin hits its destination
    [SerializeField]
    public AudioClip coinStackSound; // looping sound played while coins are falling only on their first tween, not outro
    /// <summary>
    /// Filled in Awake from the store configuration; CoinStack.AddCoin clones it for each pooled
    /// coin.
    /// </summary>
    [HideInInspector]
    public GameObject coinPrefab; // default coinPrefab, since prefab for the gamemode will be loaded in and assigned
    

    /// <summary>
    /// Defaults copied into lowLimit, highLimit, totalFallDuration and cashOutSpeed by the
    /// decimal-reward overloads.
    /// </summary>
    [SerializeField, Header("Default Attributes")]
    int minAmt = 25;
    [SerializeField]
    int maxAmt = 48;
    [SerializeField]
    float fallTime = 1f;
    [SerializeField]
    float cashOutSpeed = 5f;
	#endregion

    List<CoinStack> coinStacks = new List<CoinStack>();

    /// <summary>
    /// Gate for UpdatePlayerStats. Every cash-out method sets it and the first post clears it, so
    /// several stacks finishing together post once.
    /// </summary>
    bool canPostUpdate = false;

    #region Player Stat Updates
    
    void Awake()
    {
        coinPrefab = App.Configuration.storeConfig.CurrencyTheme.GetCurrencyStackPrefab().gameObject;
    }

    public void UpdatePlayerStats()
	{
        if (!canPostUpdate)
        {
            return;
        }

        canPostUpdate = false;

        NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}

	public void PlayStackSound(bool isPlaying)
	{
		// Called with true both by CoinStack.FallStack and by the manager's FallStack overloads,
		// and each call restarts the clip.
		if (isPlaying) {
			audio.clip = coinStackSound;
			audio.Play();	
		}
		else {
			audio.Stop();
		}
	}
	
	public void PlayLastCoinSound(Vector3 pos)
	{
		AudioSource.PlayClipAtPoint(coinEndSound, pos);
	}

    #endregion

    #region Stack Managers

    /// <summary>
    /// Coroutine that must be run through StartCoroutine. It waits inBetweenDelay after each stack,
    /// including the last, so three points with 0.2 finish after 0.6 seconds.
    /// </summary>
    public IEnumerator FallStacksSequential(decimal reward, Transform[] spawnPositions, Transform cashOutTarget, float inBetweenDelay)
    {
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            FallStack(reward, spawnPositions[i], cashOutTarget);
            yield return new WaitForSeconds(inBetweenDelay);
        }
    }

    public void FallStacks(decimal reward, Transform[] spawnPositions, Transform cashOutTarget)
    {
        // do everything this way overrides to save duplicate lines of code
        CoinStack.CoinStackProperties stackProperties = new CoinStack.CoinStackProperties();

        // easeType is not set here, so the coins use its default value.
        stackProperties.cashOutTarget = cashOutTarget;
        stackProperties.totalFallDuration = fallTime;
        stackProperties.reward = reward;


        stackProperties.lowLimit = minAmt;
        stackProperties.highLimit = maxAmt;
        stackProperties.cashOutSpeed = cashOutSpeed;

        FallStacks(spawnPositions, stackProperties);
    }

    /// <summary>
    /// The same properties object goes to every stack, and each FallStack writes its own
    /// numberOfCoins into it. Coins of earlier stacks therefore read the last stack's count when
    /// their exit delays are computed.
    /// </summary>
    public void FallStacks(Transform[] spawnPositions, CoinStack.CoinStackProperties propertyParams)
    {
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            CoinStack stack = BuildStack(spawnPositions[i]);
            stack.FallStack(propertyParams);
        }
        PlayStackSound(true);
    }
    
    public CoinStack FallStack(decimal reward, Transform spawnPoint, Transform cashOutTarget)
    {
        // do everything this way overrides to save duplicate lines of code
        CoinStack.CoinStackProperties stackProperties = new CoinStack.CoinStackProperties();
        stackProperties.cashOutTarget = cashOutTarget;
        stackProperties.totalFallDuration = fallTime;
		stackProperties.reward = reward;
        stackProperties.lowLimit = minAmt;
        stackProperties.highLimit = maxAmt;
        stackProperties.cashOutSpeed = cashOutSpeed;

        return FallStack(spawnPoint, stackProperties);
    }

    public CoinStack FallStack(Transform spawnPoint, CoinStack.CoinStackProperties propertyParams)
    {
        CoinStack stack = BuildStack(spawnPoint);
        stack.FallStack(propertyParams);
        PlayStackSound(true);
        return stack;
    }

    public void CashOutAllStacks(Transform cashOutTargetOverride = null)
    {
        for (int i = 0; i < coinStacks.Count; i++)
        {
            coinStacks[i].CashOutStack(cashOutTargetOverride);
        }
        // Set even when a stack had already been cashed out and did nothing.
        canPostUpdate = true;
    }

    public void CashOutStacks(Transform[] spawnPoints, Transform cashOutTargetOverride = null)
    {

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            // Spawn points with no stack yet are skipped rather than built.
            CoinStack stack = GetStack(spawnPoints[i]);

            if (stack != null)
            {
                stack.CashOutStack(cashOutTargetOverride);    
            }
        }
        canPostUpdate = true;
    }

    public void CashOutStacks(CoinStack[] coinstacks, Transform cashOutTargetOverride = null)
    {
        for (int i = 0; i < coinstacks.Length; i++)
        {
            coinstacks[i].CashOutStack(cashOutTargetOverride);
        }
        canPostUpdate = true;
    }

    public void CashOutStack(int stackID, Transform cashOutTargetOverride = null)
    {
        for (int i = 0; i < coinStacks.Count; i++)
        {
            if (coinStacks[i].stackID == stackID)
            {
                coinStacks[i].CashOutStack(cashOutTargetOverride);
                // BuildStack reuses stacks by ID, so the first match is the only one.
                break;
            }
        }
        canPostUpdate = true;
    }

    public void CashOutStack(Transform spawnPoint, Transform cashOutTargetOverride = null)
    {
        CoinStack stack = GetStack(spawnPoint);

        if (stack != null)
        {
            stack.CashOutStack(cashOutTargetOverride);
        }
        canPostUpdate = true;
    }

    public void CashOutStack(CoinStack coinstack, Transform cashOutTargetOverride = null)
    {
        // Looks up by ID, so a CoinStack that is absent from coinStacks is not cashed out.
        CashOutStack(coinstack.stackID, cashOutTargetOverride);
    }
    #endregion



    #region Gets and Checks
    CoinStack BuildStack(Transform spawnPoint)
    {
        // Reuses the stack already built for this spawn point, so repeated falls at one point
        // share a pool.
        if(coinStacks.Count > 0)
        {
            int id = spawnPoint.GetInstanceID();

            for (int i =0; i < coinStacks.Count; i++)
            {
                if (coinStacks[i].stackID == id)
                {
                    return coinStacks[i];
                }
            }
        }

        // The stack is parented under the spawn point, and its ID is that Transform's instance ID,
        // which GetStack and StackExists match against.
        GameObject coinStack = NGUITools.AddChild(spawnPoint.gameObject);
        coinStack.name = "generated Coin Stack";
        CoinStack cs = coinStack.AddComponent<CoinStack>();
        cs.stackID = spawnPoint.GetInstanceID();

        coinStacks.Add(cs);

        return cs;
    }

    CoinStack GetStack(Transform spawnPoint)
    {
        for (int i = 0; i < coinStacks.Count; i++)
        {
            if (coinStacks[i].stackID == spawnPoint.GetInstanceID())
            {
                return coinStacks[i];
            }
        }

        // Returns null when no stack was built for this point; callers check for it.
        return null;
    }

    bool StackExists(Transform spawnPoint)
    {
        for (int i = 0; i < coinStacks.Count; i++)
        {
            if (coinStacks[i].stackID == spawnPoint.GetInstanceID())
            {
                return true;
            }
        }

        return false;
    }
    #endregion
}
