/*
 * Each time it is shown, it fills the grid with the uncollected donations' donors, and leaves the
 * grid unchanged while SocialManager.Donations is null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ThankDonorsPopup : MonoBehaviour
{
	public DynamicGrid dynGrid;

	private List<Donor> newDonorsList;

	private void OnEnable()
	{
		RefreshNewDonorList();
	}

	private void RefreshNewDonorList()
	{
		if (SocialManager.Donations != null)
		{
			newDonorsList = SocialManager.Donations.uncollectedDonations;
			dynGrid.dataInfo = newDonorsList.Cast<IProfileCellData>().ToList();
		}
	}
}
