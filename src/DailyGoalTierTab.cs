using UnityEngine;
using System.Collections;

public class DailyGoalTierTab : MonoBehaviour 
{
	[SerializeField] private UILabel tierLabel;
	[SerializeField] private GameObject completedTick;
	[SerializeField] private UISprite tabLeftBG;
	[SerializeField] private UISprite tabRightBG;
	[SerializeField] private UISprite tabIcon;
	
	private string tabTierName;
	public AudioClip tabClickSound;
	const string tabIconName = "{0}_medal";

	private string localizationKey = string.Empty;

	
	/// <summary>
	/// Completion is read from the tick's active state, so it only holds once CompletedTier or
	/// SetupTab has run.
	/// </summary>
	public bool isComplete{get { return completedTick.activeSelf; }}
	
	public void SetupTab(bool selected, bool completed, string tierNameKey, string tierNameDefault, Color tierColor, bool mostBehind)
	{
		tabTierName = tierNameDefault;
		localizationKey = tierNameKey;
		tierLabel.text = Localization.Localize(tierNameKey, tierNameDefault, logMissingKey: false).ToUpper();
		tierLabel.color = tierColor;
		// The icon name is built from the default tier name, so the medal sprites must be named in
		// lower case, such as "gold_medal".
		tabIcon.spriteName = string.Format(tabIconName, tierNameDefault.ToLower()); // icon keys and tier keys match except medals are lower case
		completedTick.SetActive(completed);
		
		SelectTab(selected, true, mostBehind);
	}
	
	/// <summary>
	/// Depth is changed relatively, so each call shifts it again; selected adds 2, deselecting
	/// subtracts 2.
	/// </summary>
	public void SelectTab(bool selected, bool setup = false, bool mostBehind = false)
	{
		tabLeftBG.spriteName = selected ? "frame_Tab-selected" : "frame_Tab-unselected";
		tabRightBG.spriteName = selected ? "frame_Tab-selected" : "frame_Tab-unselected";

		tabLeftBG.depth += selected ? 2 : //overlap and depth change if selected
						   setup ?  mostBehind ? -1 : 0 //if first tab/window display - depth stays if first but movers behind if more than first tab
						   : -2; //if going from selected to unselected move slightly behind other tabs
		tabRightBG.depth += selected ? 2 : setup ?  mostBehind ? -1 : 0 : -2;
	}

	public void UpdateLocalizedText() {
		tierLabel.text = Localization.Localize(localizationKey, tabTierName, logMissingKey: false).ToUpper();
	}
	
	public void CompletedTier(bool completed)
	{
		completedTick.SetActive(completed);
	}
	
	/// <summary>
	/// Sends the untranslated tier name, which DailyGoalTierManager matches against the enum names.
	/// </summary>
	public void OnClick()
	{
		SoundManager.PlaySFX(tabClickSound);
		NotificationCenter.DefaultCenter.PostNotification(this, "SelectTierTab", new Hashtable(){{"tierSelected", tabTierName}});
	}
}
