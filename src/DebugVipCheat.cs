/*
 * Shows the player's VIP level in a label and moves it up or down one level by rewriting
 * App.Player.VipPonts. After each change it posts UpdatePlayerVIPBar and UpdatePlayerStats, so
 * listeners refresh, including this object's own label.
 */
using UnityEngine;

public class DebugVipCheat : MonoBehaviour {
	public UILabel vipPointsLabel;

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "UpdatePlayerStats");
		UpdatePlayerStats();
	}
	
	void OnDestroy()
	{
		NotificationCenter.DefaultCenter.RemoveObserver(this, "UpdatePlayerStats");
	}	
	
	public void UpdatePlayerStats()
	{
		vipPointsLabel.text = VipHandler.Instance.GetVIPLevel().ToString();
	}
	
	void AddVipLevel()
	{
		if(VipHandler.Instance.GetVIPLevel() >= VipHandler.Instance.GetMaxVIPLevel())
			return;
		
		// Adds the points this level needs, which should carry the player into the next level;
		// nothing happens at the maximum level.
		App.Player.VipPonts += VipHandler.Instance.GetTotalPointsToEarnThisLevel();
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
	
	void DeductVipLevel()
	{
		if(VipHandler.Instance.GetVIPLevel() <= 1)
			return;

		// Sets the points to the threshold one level down; at level 3, for example, this reads
		// GetRequiredPointsByIndex(1).
		App.Player.VipPonts = VipHandler.Instance.GetRequiredPointsByIndex(VipHandler.Instance.GetVIPLevel()-2);
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerVIPBar");		
		NotificationCenter.DefaultCenter.PostNotification(this, "UpdatePlayerStats");
	}
}
