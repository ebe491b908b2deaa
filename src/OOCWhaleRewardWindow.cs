/*
 * When enabled, it shows the credits of the first package nearest to price 0 with a plus sign, if
 * the label is assigned. Collected deactivates the window.
 */
using UnityEngine;

/// <summary>
/// This is for the WhaleRewardWindow popup.
/// </summary>
public class OOCWhaleRewardWindow : MonoBehaviour 
{
    [SerializeField]
    private UILabel creditsLabel;

    void OnEnable()
    {
        if (creditsLabel)
            creditsLabel.text = "+" + StoreController.GetNearestPackagesToPrice(Consumable.credits, 0, 1)[0].Credits;
    }

    void OnDisable()
    {
    }

    void Collected()
    {
        NGUITools.SetActive(this.gameObject, false);
    }
}
