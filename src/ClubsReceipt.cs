/*
 * Logs the contribution amount and condition as errors when enabled, then deactivates its own
 * GameObject straight away.
 */
using UnityEngine;

public class ClubsReceipt : MonoBehaviour
{
    public int contributionAmount;
    public ContributionCondition contributionCondition;

    void OnEnable()
    {
        Debug.LogError("CLUBS RECEIPT - " + contributionAmount + " " + contributionCondition.ToString());
        Debug.LogError("CLUBS RECEIPT DONE");
        NGUITools.SetActive(this.gameObject, false);
    }

}
