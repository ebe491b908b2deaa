/*
 * Fills the grid with the open profile's blocked players on every enable; a null profile or list
 * leaves the grid's previous data in place.
 */
using UnityEngine;
using System.Linq;

public class BlockedPlayersListPopup : MonoBehaviour {
	
	public DynamicGrid Grid;

	void OnEnable () {
		DoRefresh();
	}

	void DoRefresh () {
		if (MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile == null || MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.blocked == null)
			return;

		Grid.dataInfo = MonoSingleton<UIPlayerProfileHandler>.Instance.currentProfile.blocked.Cast<IProfileCellData>().ToList<IProfileCellData>();
	}
}
