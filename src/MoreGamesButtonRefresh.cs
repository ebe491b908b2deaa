/*
 * Restarts the manager's installed-games refresh when clicked.
 */
using UnityEngine;

public class MoreGamesButtonRefresh : MonoBehaviour {
	void OnClick()
	{
		MoreGamesBonusManager.Instance.OpportuneRefresh();
	}
}
