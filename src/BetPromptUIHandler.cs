// Keeps the copy of the bet panel the bet prompt shows while choosing, and removes it once a bet is picked.
using UnityEngine;

public class BetPromptUIHandler : MonoBehaviour
{
	/// <summary>The panel copy on screen; null when none is shown.</summary>
	public GameObject betPanelClone;

	public void DestroyBetPanelClone()
	{
		if (betPanelClone != null)
		{
			Destroy(betPanelClone);
			betPanelClone = null;
		}
	}
}
