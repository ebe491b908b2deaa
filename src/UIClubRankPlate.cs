/*
 * Shows one club's standing row from a ClubStat and keeps its publicId, so the button callback can
 * open that club's page through UIClub.
 */
using UnityEngine;

public class UIClubRankPlate : MonoBehaviour
{

	[SerializeField] private UILabel rankLabel;
	[SerializeField] private UILabel nameLabel;
	[SerializeField] private UILabel pointsLabel;
	[SerializeField] private UILabel prizePointsLabel;
	[SerializeField] private UISprite bgSprite;
	[SerializeField] private Color NormalColor;
	[SerializeField] private Color HighlightedColor;

	private string publicId;
	private string thisClubName = string.Empty;
	#region I/O
	public void Init(ClubStat club)
	{
		publicId = club.publicId;
		rankLabel.text = club.rank + ".";
		thisClubName = club.name;
		nameLabel.text = thisClubName;
		pointsLabel.text = club.points.ToString("#,##0");
		// A prize of 0 or less shows a dash; otherwise the value gets thousands separators, e.g.
		// 1500 becomes "1,500".
		prizePointsLabel.text = club.prizePoints > 0 ? club.prizePoints.ToString("#,##0") : "—";
	}
	#endregion 
	
	#region Button Callback Methods
	public void GoToClubsProfile()
	{
		if(MonoSingleton<UIClub>.Instance != null)
		{
			// Does nothing when no UIClub instance exists.
			MonoSingleton<UIClub>.Instance.ShowClub(publicId);
		}
	}
	#endregion
}
