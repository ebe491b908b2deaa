/*
 * Cycles a highlight across a row of dimmed markers while the object is enabled. Each enable
 * resets it and starts a self-restarting coroutine that moves the highlight every half second;
 * disabling stops it and resets again.
 */
using UnityEngine;
using System.Collections;

public class LoadingAnimation : MonoBehaviour
{
    [SerializeField] private GameObject[] darkened;
    [SerializeField] private GameObject lightened;

    private int currentIndex = -1;

    private void OnEnable()
    {
        Cleanup();
        StartCycle();
    }

    private void Cleanup()
    {
        // The int overload of Random.Range excludes the maximum, so the start is -1 to Length-1; a
        // start of -1 means the first step lands on index 0.
        currentIndex = Random.Range(-1, darkened.Length);
        NGUITools.SetActive(lightened, false);
        lightened.transform.localPosition = darkened[0].transform.localPosition;
    }

    private void StartCycle()
    {
        NGUITools.SetActive(lightened, true);
        StartCoroutine(UpdateLightened());
    }

    private IEnumerator UpdateLightened()
    {
        yield return new WaitForSeconds(0.5f);
        // The increment happens before the modulo, so with 4 markers, index 3 becomes 4 % 4 = 0
        // and wraps to the first.
        currentIndex = ++currentIndex % darkened.Length;
        lightened.transform.localPosition = darkened[currentIndex].transform.localPosition;
        StartCoroutine(UpdateLightened());
    }

    void OnDisable()
    {
        Cleanup();
        StopAllCoroutines();
        CancelInvoke();
    }
}
