using System;
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Static login, friend-list and invite chain; one pending callback of each kind is kept, and a new
/// call replaces any earlier one.
/// </summary>
public static class FacebookManager {
	private static System.Action Cancelled;
	private static bool inited = false;
	private static List<string> friendIds;

	private static System.Action ConnectCallback;
	private static System.Action ConnectErrorCallback;

	private static System.Action ChainedInviteCallback;
	private static System.Action ChainedInviteErrorCallback;

	public static void FBConnect(System.Action callback, System.Action error)
	{
		ConnectCallback = callback;
		ConnectErrorCallback = error;
	
		// FB.Init runs once; later calls go straight to the login check.
		if (inited) {
			if (!FB.IsLoggedIn)
				// "publish_actions" is required in order to unlock the achievement.
				FB.Login ("publish_actions", LoggedInConnect);
			else
				FireConnectCallback ();
		} else {
			inited = true;
			FB.Init(InitCompleteLogin, null);
		}
	}

	/// <summary>
	/// Init callback for FBConnect: fires the connect callback when already logged in, otherwise
	/// asks for login.
	/// </summary>
	public static void InitCompleteLogin ()
	{
		if(FB.IsLoggedIn)
			FireConnectCallback ();
		else
			// "publish_actions" is required in order to unlock the achievement.
			FB.Login ("publish_actions", LoggedInConnect);
	}
	
	/// <summary>
	/// Unlocks the achievement only after a successful login; a failed or cancelled login fires the
	/// error callback instead.
	/// </summary>
	public static void LoggedInConnect (FBResult result = null)
	{
		if (FB.IsLoggedIn) {
			UnlockAchievement ();
			FireConnectCallback ();
		} else {
			FireConnectErrorCallback ();
		}
	}

	/// <summary>
	/// Cleared after firing so each callback runs at most once per request.
	/// </summary>
	private static void FireConnectCallback()
	{
		if (ConnectCallback != null)
			ConnectCallback ();

		ConnectCallback = null;
	}

	private static void FireConnectErrorCallback()
	{
		if (ConnectErrorCallback != null)
			ConnectErrorCallback();
	
		ConnectErrorCallback = null;
	}

	private static void FireChainedInviteCallback(FBResult result)
	{
		if (result == null || result.Error != null || IsCancelledResult(result.Text)) {
			FireChainedInviteErrorCallback();
			return;
		}

		if (ChainedInviteCallback != null)
			ChainedInviteCallback();

		ChainedInviteCallback = null;
	}

	private static bool IsCancelledResult(string text)
	{
		var dict = string.IsNullOrEmpty(text) ? null : Json.Deserialize(text) as Dictionary<string, object>;
		return dict != null && dict.ContainsKey("cancelled");
	}

	private static void FireChainedInviteErrorCallback()
	{
		if (ChainedInviteErrorCallback != null)
			ChainedInviteErrorCallback();

		ChainedInviteErrorCallback = null;
	}

	/// <summary>
	/// Stores both callbacks, then starts the invite; if login or the friend list is missing, the
	/// chain comes back here through Next.
	/// </summary>
	public static void FBChainInvite(System.Action chainInviteCallback, System.Action chainInviteErrorCallback)
	{
		ChainedInviteCallback = chainInviteCallback;
		ChainedInviteErrorCallback = chainInviteErrorCallback;
		ChainedInvite();
	}

	public static void ChainedInvite()
	{
		Debug.Log("FacebookManager::ChainedInvite");
		// Without a friend list the login flow fetches it, then calls ChainedInvite again.
		if (!inited || !FB.IsLoggedIn || friendIds == null) {
			LoginFlow (ChainedInvite, FireChainedInviteErrorCallback);
			return;
		}
		
		Debug.Log("FacebookManager::ChainedInvite - LOGGED IN AND GOOD TO GO");

        // Fisher-Yates shuffle in place, so the first 50 entries form a random sample; with 0 or 1
        // friends the loop does nothing.
        System.Random rng = new System.Random();
		int n = friendIds.Count;  
		while (n > 1) {  
			n--;  
			int k = rng.Next(n + 1);  
			string v = friendIds[k];  
			friendIds[k] = friendIds[n];  
			friendIds[n] = v;  
		}  

        // message text for app request/invitation
        var message = "Try this amazing game!";

        // Randomly selected user id's only 50 supported by the sdk
        string[] selectedUserIds = friendIds.GetRange(0, Math.Min(50, friendIds.Count)).ToArray();

        // The SDK limit of 50 recipients is also passed as the max count.
        FB.AppRequest(message, selectedUserIds, null, null, 50, string.Empty, string.Empty, FireChainedInviteCallback);
	}

	/// <summary>
	/// Next runs after the friend list loads; cancelled runs on a failed login or friend request.
	/// </summary>
	public static void LoginFlow(System.Action next, System.Action cancelled)
	{		
		Next = next;
		Cancelled = cancelled;

		if (inited) {
			InitComplete(); // If we already inited call the next function	
		} else {
			inited = true;
			FB.Init(InitComplete, null); // We have to init facebook's object again, calling this function as the callback			
		}
	}
	
	private static void InitComplete()
	{
		Debug.Log("FacebookManager::InitComplete");
		if (FB.IsLoggedIn) {
			UnlockAchievement();
			GetFriends(); // If we are already logged in then kick off the next function as normal
		} else {
			FB.Login ("publish_actions", LoggedIn); // Go through the login process			
		}
	}

	private static void LoggedIn(FBResult result = null)
	{
		Debug.Log("FacebookManager::LoggedIn");
		// result is read here, so this callback needs a non-null result.
		if (result.Error == null && FB.IsLoggedIn) {
        	UnlockAchievement();
			GetFriends();
		} else if (Cancelled != null) {
			Cancelled();
		}
	}

	private static void UnlockAchievement()
	{
		Debug.Log("FacebookManager::UnlockAchievement");
		var dict = new Dictionary<string, string>();
		// The achievement is named by a URL on the game's own server.
		string achievement = App.Configuration.appConfig.GetServerURL() + "/facebook/achievements/1";
		dict.Add ("achievement", achievement); // x = url
		FB.API ("/me/achievements", Facebook.HttpMethod.POST, null, dict);
	}

	private static void GetFriends()
	{
		Debug.Log("FacebookManager::GetFriends");
		FB.API ("/me/friends", Facebook.HttpMethod.GET, GotFriends, null);
	}

	private static void GotFriends(FBResult result)
	{
		Debug.Log("FacebookManager::GotFriends");
		if (result.Error != null) {
			Debug.Log("FacebookManager::GotFriends - ERROR");
			Debug.Log(result.Error);
			if (Cancelled != null)
				Cancelled();
			return;
		}
		Debug.Log(result.Text);
		// Replaced on every fetch, so a later invite uses the newest list.
		friendIds = new List<string>();

		var dict = Json.Deserialize (result.Text) as Dictionary<string, object>;
		var data = (List<object>)dict["data"];
		foreach (object entry in data) {
			var d = (Dictionary<string,object>)entry;
			friendIds.Add(d["id"].ToString());
		}

		// Called only after friendIds is filled, which stops ChainedInvite from looping.
		Next ();			
	}

	// SO WE CAN JUST CALL THE SAME FUNCTION WHICH THEN CALLS THE NEXT STEP OF THE CHAIN
	// IE. LOGIN NOT INITED -> INITED -> CALL LOGIN FUNCTION AGAIN -> SHOULD CALL NEXT THEN
	private static System.Action Next = null;
}
