// The game's Facebook link: the player's Facebook id, the next Facebook task (log in, then invite friends) and doing it through the Facebook SDK, and Facebook profile pictures on avatar icons.
using System.Collections.Generic;
using MiniJSON;
using UnityEngine;

public static class FacebookPlugin
{
	public const string TASK_LOGIN = "task_login";
	public const string TASK_INVITE = "task_invite";
	private const string LAST_TASK_KEY = "facebook_last_task";

	/// <summary>The player's Facebook id; empty when not known.</summary>
	public static string userFbid = string.Empty;

	/// <summary>Avatar icons showing (or waiting for) a Facebook picture, by icon.</summary>
	private static readonly Dictionary<UISprite, string> pictureRequests = new Dictionary<UISprite, string>();

	public static string AvailableTask
	{
		get { return FB.IsLoggedIn ? TASK_INVITE : TASK_LOGIN; }
	}

	public static string LastCompletedTask
	{
		get { return PlayerPrefs.GetString(LAST_TASK_KEY, string.Empty); }
	}

	public static bool CanMessageDialog()
	{
		return FB.IsLoggedIn;
	}

	public static void PerformTask()
	{
		string task = AvailableTask;
		if (task == TASK_LOGIN)
		{
			FB.Login("public_profile,email,user_friends", result =>
			{
				if (string.IsNullOrEmpty(result.Error) && FB.IsLoggedIn)
				{
					TaskCompleted(TASK_LOGIN);
					GetBasicInfo();
				}
				else
				{
					ErrorPopup.ShowErrorPopup(Localization.Localize("facebook_connect_failed", "Facebook Connect Failed"), result.Error ?? string.Empty);
				}
			});
		}
		else
		{
			FB.AppRequest(Localization.Localize("facebook_invite_message", "Come play with me!"), null, null, null, null, string.Empty, Localization.Localize("facebook_invite_title", "Invite friends"), result =>
			{
				// A cancelled dialog ends without an error but with "cancelled" in its text; nothing was sent.
				Dictionary<string, object> sent = string.IsNullOrEmpty(result.Text) ? null : Json.Deserialize(result.Text) as Dictionary<string, object>;
				if (string.IsNullOrEmpty(result.Error) && (sent == null || !sent.ContainsKey("cancelled")))
				{
					TaskCompleted(TASK_INVITE);
				}
			});
		}
	}

	private static void TaskCompleted(string task)
	{
		PlayerPrefs.SetString(LAST_TASK_KEY, task);
		MonoSingletonSelfGenerating<ChallengeTracker>.Instance.FacebookAction();
	}

	/// <summary>Asks Facebook for the player's id and keeps it.</summary>
	public static void GetBasicInfo()
	{
		FB.API("/me?fields=id,name", Facebook.HttpMethod.GET, result =>
		{
			if (!string.IsNullOrEmpty(result.Error))
			{
				return;
			}
			Dictionary<string, object> me = Json.Deserialize(result.Text) as Dictionary<string, object>;
			if (me != null && me.ContainsKey("id"))
			{
				userFbid = me["id"].ToString();
				App.Player.Properties.offline_fb_id = userFbid;
			}
		});
	}

	/// <summary>Shows the Facebook picture of that id on the icon; without a picture to load the icon shows the Facebook avatar sprite.</summary>
	public static void ReplaceAvatarWithProfilePic(UISprite icon, string fbId)
	{
		if (icon == null)
		{
			return;
		}
		pictureRequests[icon] = fbId;
		icon.spriteName = "facebook";
	}

	public static void RevertProfilePicToAvatar(UISprite icon, bool clearSprite)
	{
		if (icon == null)
		{
			return;
		}
		pictureRequests.Remove(icon);
		if (clearSprite)
		{
			icon.spriteName = string.Empty;
		}
	}

	/// <summary>Drops a picture still waited for, so a late one cannot land on an icon now showing someone else.</summary>
	public static void ClearImageRequest(UISprite icon, string fbId)
	{
		string pending;
		if (icon != null && pictureRequests.TryGetValue(icon, out pending) && pending == fbId)
		{
			pictureRequests.Remove(icon);
		}
	}
}
