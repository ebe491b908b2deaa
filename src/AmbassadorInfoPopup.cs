/*
 * Shows the ambassador reward for each level and offers invite and copy-link buttons. Start writes
 * a reward into every child of the levels grid. Enabling the popup shows the info panel, and
 * copying the share link swaps it for the confirmation panel.
 */
using UnityEngine;

public class AmbassadorInfoPopup : NextPrevTip {
	
	[SerializeField] private GameObject infoPopUp;
	[SerializeField] private GameObject confirmCopy;

	// Buttons
	[SerializeField] private GameObject inviteButton;
	[SerializeField] private GameObject copyButton;

	// Levels
	[SerializeField] private Transform levelsGrid;	

	void Awake(){
		UIEventListener.Get(inviteButton).onClick += OnInviteButton;
		UIEventListener.Get(copyButton).onClick += OnCopyButton;
	}


	/// <summary>
	/// The new keyword hides the base Start, so base.Start is called explicitly before the grid is
	/// filled.
	/// </summary>
	new void Start(){
		base.Start();
		if(levelsGrid == null || AmbassadorManager.Instance == null){ return; }
		
		for(int i = 0; i < levelsGrid.childCount; i++){
			// Child i shows level i+1, so the first row gets the level 1 reward.
			decimal r = AmbassadorManager.Instance.GetRewardByLevel(i+1);
			Transform t = levelsGrid.GetChild(i);
			var labels = t.gameObject.GetComponentsInChildren<UILabel>(true);
			for(int j = 0; j < labels.Length; j++){
				if(labels[j].name ==  "AwrdsLabel"){
					labels[j].text = r.ToString(Game.numberFormatInt);			
				}
			}
		}
	}

	void OnEnable(){
		NGUITools.SetActive(infoPopUp,true);
		NGUITools.SetActive(confirmCopy,false);
		
	}

	void OnInviteButton(GameObject go){
		if(AmbassadorManager.Instance == null){ return; }
		AmbassadorManager.Instance.FindRecruits();
	}
	
	void OnCopyButton(GameObject go){
		if(AmbassadorManager.Instance == null){ return; }
		pririto.plugins.SharePlugin.CopyToClipBoard(AmbassadorManager.Instance.urlShare, "Link Copied!");
		NGUITools.SetActive(infoPopUp,false);
		NGUITools.SetActive(confirmCopy,true);
	}
}
