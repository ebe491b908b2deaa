/*
 * Keeps a grid of tournament panels in step with the tournament manager's list and shows how many
 * finished tournaments are waiting to be claimed. Each time the object is enabled, it asks the
 * manager for rapid updates, waits one second, then rebuilds the panels and the claim count. A
 * "TournamentExpired" notification, registered once in Awake, rebuilds only the panels. Refresh
 * first grows or shrinks the panel list to the tournament count, then fills panel i from
 * tournament i and repositions the grid.
 */
using UnityEngine;
using System.Collections.Generic;

public class GlobalTournamentLobby : MonoBehaviour
{
    public TournamentGamePanel tournamentPrefab;
    public UIGrid grid;
    public UILabel claimAmount;

    private List<TournamentGamePanel> tournamentPanelList = new List<TournamentGamePanel>();

    void OnEnable()
    {
        // Nothing in this class turns rapid updates back off.
        MonoSingleton<BYOCTournamentManager>.Instance.UpdateTournamentsRapidly = true;
        StartCoroutine(WaitForUpdateAndRefresh());
    }

    System.Collections.IEnumerator WaitForUpdateAndRefresh()
    {
        yield return new WaitForSeconds(1);
        Refresh();
        SetClaimLabel();
    }

    private void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "TournamentExpired");
    }

    private TournamentGamePanel CreatePanel()
    {
        return NGUITools.AddChild(grid.gameObject, tournamentPrefab.gameObject).GetComponent<TournamentGamePanel>();
    }

    private void TournamentExpired()
    {
        Refresh();
    }

    void Refresh()
    {
        List<BYOCTournament> tournamentList = MonoSingleton<BYOCTournamentManager>.Instance.getTournamentList();
        // The difference is taken against the panel list.
        int deltaPanelCount = tournamentList.Count - tournamentPanelList.Count;

        for (int i = 0; i < Mathf.Abs(deltaPanelCount); i++)
        {
            if (deltaPanelCount > 0)
            {
                tournamentPanelList.Add(CreatePanel());
            }
            else
            {
                // Destroys the panel object and drops the reference.
                NGUITools.Destroy(tournamentPanelList[0].gameObject);
                tournamentPanelList.RemoveAt(0);
            }
        }

        // After the resize the two counts are equal, so index i is valid in both lists.
        for (int i = 0; i < tournamentPanelList.Count; i++)
        {
            tournamentPanelList[i].SetUpPanel(tournamentList[i].name, tournamentList[i].prize, tournamentList[i].totalPlayers, tournamentList[i].timeEnd, tournamentList[i].machineList);
        }

        grid.Reposition();
    }

    void SetClaimLabel()
    {
        NGUITools.SetActive(claimAmount.transform.parent.gameObject, (MonoSingleton<BYOCTournamentManager>.Instance.getFinishedTourneys().Count > 0));
        claimAmount.text = MonoSingleton<BYOCTournamentManager>.Instance.getFinishedTourneys().Count.ToString();
    }
}
