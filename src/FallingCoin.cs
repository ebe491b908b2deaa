/*
 * Animates one pooled coin of a CoinStack: SetupEnter drops it from above into its slot, and
 * SetupExit flies it to the cash-out target and hides it. The coin with index 0 ends the stack
 * sound on landing and triggers the manager's stats update after leaving.
 */
using UnityEngine;

public class FallingCoin : MonoBehaviour
{
    [SerializeField] UISprite sprite;
    bool postNotification = false;
    bool playEndSound = false;

    CoinStack.CoinStackProperties coinProperties;
    TweenPosition tp;

    public void SetupEnter(CoinStack.CoinStackProperties CP, int index)
    {

        if(index == 0)
        {
            playEndSound = true;
        }

        coinProperties = CP;

        // Lower indices draw on top: with baseDepth 16 and 24 coins, index 0 gets depth 40 and
        // index 23 gets 17.
        sprite.depth = coinProperties.baseDepth + (CP.numberOfCoins - index);

        float random = coinProperties.randomX;

        Vector3 moveTo = coinProperties.fallStartOffset;
        moveTo.x = Random.Range(-coinProperties.randomX, coinProperties.randomX+1) + coinProperties.fallStartOffset.x;
        // moveTo already holds the offset, so y becomes twice fallStartOffset.y plus the slot
        // height. With offset 400, 24 coins and spacing 8, index 0 starts at y 992 and lands at
        // 192.
        moveTo.y += (coinProperties.numberOfCoins - index) * coinProperties.coinSpacing + coinProperties.fallStartOffset.y;

        transform.localPosition = moveTo;

        // Pooled coins past numberOfCoins give a negative result, which Max clamps to zero. For
        // index 0 of 24 at speed 5, the result is 0.2 s plus jitter, and it lengthens the
        // duration.
        float randomDelay = Mathf.Max((coinProperties.numberOfCoins - index) /(coinProperties.cashOutSpeed * coinProperties.numberOfCoins) + Random.Range(0f, 0.06f), 0);

        Vector3 moveToPos = new Vector3(transform.localPosition.x, (CP.numberOfCoins - index) * coinProperties.coinSpacing, transform.localPosition.z);

        //override to avoid allocation doing begin()
        if (tp == null)
        {
            tp = gameObject.AddComponent<TweenPosition>();
        }
       
        tp.from = moveTo;
        tp.to = moveToPos;
        tp.duration = coinProperties.totalFallDuration + randomDelay;
        tp.method = coinProperties.easeType;
        tp.delay = 0f;
        tp.callWhenFinished = "OnTweenEnterComplete";
        tp.eventReceiver = gameObject;
        tp.ignoreTimeScale = false;
        tp.Reset();
        tp.Play(true);

    }
    void OnTweenEnterComplete()
    {
        if (playEndSound)
        {
            CoinStackManager.Instance.PlayStackSound(false);
            CoinStackManager.Instance.PlayLastCoinSound(transform.position);
        }
    }

    public void SetupExit(UITweener.Method tweenType, int index, Transform targetOverride = null)
    {

        if (index == 0)
        {
            postNotification = true;
        }

        if (targetOverride != null)
        {
            coinProperties.cashOutTarget = targetOverride;
        }

        float randomDuration = coinProperties.flyTime + UnityEngine.Random.Range(-0.1f, 0.1f);
        Vector3 cashOutPosition = transform.parent.InverseTransformPoint(coinProperties.cashOutTarget.position);
        cashOutPosition.z = transform.localPosition.z;

        TweenPosition tp =  TweenPosition.Begin(gameObject, randomDuration, cashOutPosition);
        tp.method = tweenType;
        // Higher indices sit lower and leave first: with 24 coins at speed 5, index 23 waits about
        // 0.008 s and index 0 about 0.2 s.
        tp.delay = (coinProperties.numberOfCoins - index) / (coinProperties.cashOutSpeed * coinProperties.numberOfCoins) + UnityEngine.Random.Range(0f, 0.06f);
        tp.callWhenFinished = "OnTweenExitComplete";
        tp.ignoreTimeScale = false; ;
        tp.eventReceiver = gameObject;
    }

    void OnTweenExitComplete()
    {
        if (postNotification)
        {
            CoinStackManager.Instance.UpdatePlayerStats();
        }
        NGUITools.SetActive(gameObject, false);
    }
}
