/*
 * Lists finished tournaments as claim panels in a grid and lets a panel drop itself from the list
 * after its prize is claimed. Refresh, started on enable, matches the panel count to the finished
 * list and waits one frame. It then sets up each non-null panel from the tournament at the same
 * index and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalTournamentResults : MonoSingleton<GlobalTournamentResults>
{
    public TournamentClaimPanel tournamentPrefab;
    public UIGrid grid;
    [SerializeField]
    private CurrencyStatView statView;

    private List<TournamentClaimPanel> tournamentClaimList = new List<TournamentClaimPanel>();

    void OnEnable()
    {
        statView.SetHoldDisplayValue(false);
        StartCoroutine(Refresh());
    }

    private TournamentClaimPanel CreatePanel()
    {
        return NGUITools.AddChild(grid.gameObject, tournamentPrefab.gameObject).GetComponent<TournamentClaimPanel>();
    }

    System.Collections.IEnumerator Refresh()
    {
        List<BYOCTournament> byoctList = MonoSingleton<BYOCTournamentManager>.Instance.getFinishedTourneys();
        while (byoctList.Count > tournamentClaimList.Count)
        {
            tournamentClaimList.Add(CreatePanel());
        }
        while (tournamentClaimList.Count > byoctList.Count)
        {
            tournamentClaimList.RemoveAt(0);
        }
        yield return null;
        int i = 0;
        while (i < tournamentClaimList.Count && i < byoctList.Count)
        {
            if (tournamentClaimList[i] != null)
            {
                tournamentClaimList[i].SetUpPrize(byoctList[i]);
            }
            i++;
        }
        grid.Reposition();
    }

    public void RepositionGrid()
    {
        grid.Reposition();
    }

    public void yieldRepositionGrid(float time)
    {
        // Invoke calls RepositionGrid by name after the delay; the claim panel passes 0.1 seconds
        // just before destroying itself.
        Invoke("RepositionGrid", time);
    }

    public void RemoveClaimPanel(TournamentClaimPanel tcp)
    {
        // Only forgets the reference; the panel destroys its own object.
        tournamentClaimList.Remove(tcp);
    }
}
