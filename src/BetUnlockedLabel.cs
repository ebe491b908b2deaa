/*
 * On each enable, shows the highest bet (the last index of the bet list) and the extra graphics
 * when Economy.incMaxBet is set; otherwise it blanks the label and hides them.
 */
using UnityEngine;
public class BetUnlockedLabel : MonoBehaviour
{
	UILabel uiLabel;
	public GameObject otherGraphics;

	void Awake ()
	{
		uiLabel = gameObject.GetComponent<UILabel>();
	}
	
	void OnEnable ()
	{
		if(Economy.incMaxBet)
		{
			uiLabel.text = string.Empty + Economy.getBet(Economy.getBetCount()-1).ToString();

			NGUITools.SetActive(this.otherGraphics, true);
		}else{
			uiLabel.text = string.Empty;

			NGUITools.SetActive(this.otherGraphics, false);
		}
	}
}
