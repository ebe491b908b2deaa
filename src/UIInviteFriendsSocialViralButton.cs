/*
 * On click, opens the plugin's contact picker with the configured SMS text and the email subject
 * and body. The recommender URL is added after a space to the SMS text and to the email body.
 */
using UnityEngine;
using pririto.plugins;

[AddComponentMenu("NGUI/New UI/Invite Friends Social Viral Button")]
public class UIInviteFriendsSocialViralButton:MonoBehaviour
{
	private string URL 
	{ 
		get
		{
			return App.Configuration.gameConfig.recommenderUrl;
		}
	}
	public void OnClick()
	{
		Debug.Log("#########################################SOCIAL########################");
		
		ContactsPlugin.SelectContacts(true, 0, 0, "Chips", string.Empty,
			App.Configuration.gameConfig.smsViralText + " " + App.Configuration.gameConfig.recommenderUrl,
			App.Configuration.gameConfig.emailSubjectViralText,
			App.Configuration.gameConfig.emailBodyViralText + " " + App.Configuration.gameConfig.recommenderUrl);
	}
}
