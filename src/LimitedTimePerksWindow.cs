/*
 * Rebuilds a grid of perk displays each time the window is enabled: first the currently active
 * timed-sale perks, then the available perks not yet active. Each display is instantiated from
 * LTPPrefab under the grid, and clicking its sale button extends that perk and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class LimitedTimePerksWindow : MonoBehaviour
{
    [SerializeField] private LimitedTimePerksDisplay LTPPrefab;
    [SerializeField] private UIGrid gridContiner;
    private List<LimitedTimePerksDisplay> LTODisplayObject = new List<LimitedTimePerksDisplay>();

    void OnEnable()
    {
        int objectLength = LTODisplayObject.Count;
        // Walks backward so removing entries does not shift the indices still to visit; Destroy
        // schedules each old display for removal from the scene.
        for (int i = objectLength - 1; i >= 0; i--)
        {
            Destroy(LTODisplayObject[i].gameObject);
            LTODisplayObject.Remove(LTODisplayObject[i]);
        }
        
        List<TimedSale> activeTimedSale = DefaultHandler<TimedSalesHandler>.Instance.GetAllActiveTimedSalesForCurrentMode();
        bool highRollerModeIsInEffect = FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false);
        
        for (int i = 0; i < activeTimedSale.Count; i++)
        {
            if(!Sale.IsPerkByType(activeTimedSale[i].saleType))
                continue;
            
            // VIP perks only appear while high-roller mode is in effect.
            if(activeTimedSale[i].isVipPerk && !highRollerModeIsInEffect)
                continue;
            
            this.addLTODisplayObject();
            // The display just added is always the last list entry, so Count-1 addresses it.
            this.LTODisplayObject[this.LTODisplayObject.Count-1].isActive = true;
            //show purchased object
            this.LTODisplayObject[this.LTODisplayObject.Count-1].currentPerk = activeTimedSale[i];
        }

        //show available non Active sales From Handler
        SaleType[] nonActiveSales = DefaultHandler<TimedSalesHandler>.Instance.GetAllNonActiveAvailableSales(SalesHandler.GameTimeSales);
        
        for (int i = 0; i < nonActiveSales.Length; i++)
        {
            if(!Sale.IsPerkByType(nonActiveSales[i]))
                continue;
            
            this.addLTODisplayObject();
            // Non-active entries carry only a sale type, with no perk instance and isActive false.
            this.LTODisplayObject[this.LTODisplayObject.Count-1].currentPerk = null;
            this.LTODisplayObject[this.LTODisplayObject.Count-1].isActive = false;
            this.LTODisplayObject[this.LTODisplayObject.Count-1].nonActiveSaleType = nonActiveSales[i];
            this.LTODisplayObject[this.LTODisplayObject.Count-1].isNonVipDuplicate = true;
        }
        
        foreach(LimitedTimePerksDisplay sales in LTODisplayObject)
		{
            sales.refresh();
		}
		
        // Asks the grid to lay out the newly added children again.
        this.gridContiner.repositionNow = true;
    }

    private void addLTODisplayObject()
    {
        LimitedTimePerksDisplay currentTimeDisplay = NGUITools.AddChild(this.gridContiner.gameObject, this.LTPPrefab.gameObject).GetComponent<LimitedTimePerksDisplay>();
        LTODisplayObject.Add(currentTimeDisplay);
        // The listener sits on the instantiated button, so it goes away when that display is
        // destroyed on the next enable.
        UIEventListener.Get(currentTimeDisplay.saleButton).onClick += OnExtendLTOClick;
    }
    
    private void OnExtendLTOClick(GameObject sender)
    {
        // The sender is the display's sale button, so the display is found by searching up through
        // its parents; if none is found, the click is ignored.
        LimitedTimePerksDisplay timedSaleDisplay = sender.GetComponentInParent<LimitedTimePerksDisplay>();
        if (timedSaleDisplay == null)
        {
            return;
        }
        
        timedSaleDisplay.ExtendTiming();
        NGUITools.SetActive(this.gameObject, false);
    }
    
}
