/*
 * Opens a contacts picker from the plugin with invitation texts that contain the serialized URL.
 * The last text also includes the app name from the Free_Android configuration.
 */
using UnityEngine;
using pririto.plugins;

public class UIInviteFriendsSocialViralButtonDIYURL : MonoBehaviour {
	
	[SerializeField]
	private string URL = "http://r.gamestudio.example";
	
	public void OnClick()
	{
		Debug.Log ("#########################################SOCIAL########################");
		ContactsPlugin.SelectContacts(true,
			0,
			0,
			"Chips",
            "Select Friends and Press Send",
			"I think you'll like this game: "
			+URL,
			"I think you'll like this game.",
			"Here's the link if you'd like to try it: "
				+(App.Configuration.appConfig.Free_Android.appName)
			+" "
			+URL);
	}
	
}
