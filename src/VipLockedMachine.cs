/*
 * Popup over a VIP-locked machine that offers to unlock it through a purchase. Init must run
 * before the unlock button is clicked: it records the machine name, pins the popup to a
 * world-space anchor and fills the level and price labels. Clicking the button opens a timed sale
 * that carries the price and machine name, then hides the popup.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class VipLockedMachine : ConnectionlessPopupSingleton<VipLockedMachine>
{
	// The price of the machine for VIP slot, should end with .99
    private const float VIP_MACHINE_PRICE = 19.99f;

    [SerializeField] private GameObject unlockButton;
    [SerializeField] private UILabel vipLevelLabel;
    [SerializeField] private string machineName = string.Empty;

    private void Awake()
    {
        UIEventListener.Get(unlockButton).onClick += ShowBuyLimitedOffer;
    }

    public void Init(string machine, Transform anchor, Camera worldCamera)
    {
        machineName = machine;

        // initialize anchor to follow the target
        WorldToScreenSpaceAnchor anchorScript = GetComponent<WorldToScreenSpaceAnchor>();
        anchorScript.anchorTo = anchor;
        anchorScript.worldCamera = worldCamera;
        // The screen camera is the first Camera found anywhere under this object's root.
        anchorScript.screenCamera = transform.root.GetComponentInChildren<Camera>();
        anchorScript.Anchor();

        vipLevelLabel.text = LevelManager.Instance.GetLevelDefinition(machineName).vipReqLevel.ToString();
        unlockButton.GetComponent<UILabel>().text = string.Format(Localization.Localize("unlock_w_purchase", "UNLOCK W/{0} PURCHASE", false), VIP_MACHINE_PRICE.ToString("#,##0.00"));
    }
    
    private void ShowBuyLimitedOffer(GameObject sender = null)
	{
		MonoSingleton<SaleWindowManager>.Instance.SetSaleAndShow(SaleType.TimedSaleSS_VipLockedMachine, true, 110, VIP_MACHINE_PRICE, machineName);
		NGUITools.SetActive(gameObject, false);
	}
}
