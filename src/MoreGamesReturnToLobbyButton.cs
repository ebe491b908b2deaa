/*
 * A click returns to the lobby through the more-games bonus manager.
 */
using UnityEngine;

public class MoreGamesReturnToLobbyButton : MonoBehaviour 
{
	void OnClick()
	{
		MoreGamesBonusManager.Instance.ReturnToLobby ();
	}
}
