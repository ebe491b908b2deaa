/*
 * A confirmation dialog for switching clubs. SetClubName puts the club name into the warning text,
 * highlighted with NGUI color tags. The confirm button asks UIClub to join, and does nothing when
 * no UIClub instance exists.
 */
using UnityEngine;

public class ConfirmJoinClub : MonoBehaviour {
	[SerializeField] private UILabel confirmJoinLabel;
	[SerializeField] private GameObject confirmButton;
	
	void Awake()
	{
		UIEventListener.Get(confirmButton).onClick += OnConfirmButton;
	}

	public void SetClubName(string clubName)
	{
		confirmJoinLabel.text = string.Format(Localization.Localize("give_up_spot", "You will give up your spot in your\ncurrent Club when you join the\n[ffffff]{0}[-]", false), clubName);
	}

	public void OnConfirmButton(GameObject sender)
	{
		if(MonoSingleton<UIClub>.Instance == null)
			return;

		MonoSingleton<UIClub>.Instance.JoinClub();
	}
}
