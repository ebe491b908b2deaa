/*
 * Animates one coin owned by a GeneralCoinStack, reading spacing, timing and target from it, so
 * Init must set that stack before SetupEnter or SetupExit. Every coin that finishes its exit calls
 * the stack's PlayEffect and then hides itself.
 */
using UnityEngine;


public class FlyingCoin : MonoBehaviour
{
    public UISprite sprite;
    public ChangeFlatChipColor chipColorChanger;

    private GeneralCoinStack mGeneralCoinStack;

    public void Init(GeneralCoinStack generalCoinStack)
    {
        mGeneralCoinStack = generalCoinStack;
    }

    public void SetupEnter(UITweener.Method tweenType, float fallIntervalTime, bool chipColorChange, int index)
    {
        // Unlike FallingCoin, higher indices draw on top here.
        sprite.depth = mGeneralCoinStack.baseDepth + index;

        if (chipColorChange && chipColorChanger != null)
            chipColorChanger.ChangeColor(Random.Range(0, 6));

        float randomFactor = (float)index / (float)mGeneralCoinStack.numberOfCoins;
        // Sideways jitter narrows up the stack: with randomX 3 and 15 coins, index 0 gets 3 and
        // index 10 gets 1.
        float random = mGeneralCoinStack.randomX * (1f - randomFactor);

        Vector3 moveTo = transform.localPosition;

        moveTo.x = UnityEngine.Random.Range(-random, random+1) + mGeneralCoinStack.fallStartOffset.x;
        moveTo.y += index * mGeneralCoinStack.coinSpacing + mGeneralCoinStack.fallStartOffset.y;

        transform.localPosition = moveTo;

        Vector3 moveToPos = new Vector3(transform.localPosition.x, index * mGeneralCoinStack.coinSpacing, transform.localPosition.z);

        // Staggers the landings by index; GeneralCoinStack passes fallInterval divided by
        // numberOfCoins.
        float delay = (index + 1) * fallIntervalTime + UnityEngine.Random.Range(0.01f, 0.05f);

        TweenPosition tp = TweenPosition.Begin(gameObject, mGeneralCoinStack.fallTime, moveToPos);
        tp.method = tweenType;
        tp.delay = delay;
        tp.ignoreTimeScale = false;
        // No callback runs at the end of the fall.
        tp.callWhenFinished = "";
    }


    public void SetupExit(UITweener.Method tweenType, int index)
    {
        float randomDuration = mGeneralCoinStack.flyTime + UnityEngine.Random.Range(-0.1f, 0.1f);
        // The converted target keeps its own z rather than the coin's.
        Vector3 cashOutPosition = transform.parent.InverseTransformPoint(mGeneralCoinStack.cashOutTarget.position);

        TweenPosition tp = TweenPosition.Begin(gameObject, randomDuration, cashOutPosition);

        tp.method = tweenType;
        // cashOutDelay shifts the whole stack, and the rest makes the higher, later-index coins
        // leave first.
        tp.delay = mGeneralCoinStack.cashOutDelay + (mGeneralCoinStack.numberOfCoins - index) / (mGeneralCoinStack.CashOutSpeed * mGeneralCoinStack.numberOfCoins) + UnityEngine.Random.Range(0f, 0.06f);
        tp.callWhenFinished = "OnTweenComplete";
        tp.ignoreTimeScale = false;; 
        tp.eventReceiver = gameObject;
    }

    void OnTweenComplete()
    {
	    mGeneralCoinStack.PlayEffect();
        NGUITools.SetActive(gameObject, false);
	}
    /// <summary>
    /// Removes every UITweener on the given object.
    /// </summary>
    void CleanTweens(GameObject coinObject)
    {
        UITweener[] tweens = coinObject.GetComponents<UITweener>();

        for (int i = 0; i < tweens.Length; i++)
        {
            Destroy((tweens[i]));
        }
    }
}
