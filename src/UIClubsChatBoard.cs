/*
 * Runs the club chat wall: it lists the current club's wall posts with weekday separators and
 * sends new posts through ClubManager. A post goes out only if it is non-empty, differs from the
 * last one sent and fits the throttle; the first post in a window starts ThrottleTimer, which
 * resets the count after THROTTLE_TIMER seconds. Server replies arrive as the
 * OnClubWallPostResponse notification, which refreshes the wall on success or raises
 * NoConnectionPopup on failure. The popup's answer comes back through OnNoConnectionPopupEvent,
 * tagged with the same origin string.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class UIClubsChatBoard : MonoBehaviour
{
	#region Private Variables
	[SerializeField] private UIInput MessageInput;
	private const float THROTTLE_TIMER = 12;	// in Seconds
	/// <summary>
	/// Most posts allowed in one THROTTLE_TIMER window, so a fourth post inside the window is
	/// refused.
	/// </summary>
	private const int THROTTLE_COUNT = 3;
	[SerializeField] private GameObject PostButton;
	[SerializeField] private GameObject ThrottleMessage;
	#endregion

	public GameObject clubChatPlate;
	public DynamicTable dynamicTable;
	#region Private Variables
	bool init = false;
	private List<UIClubChatPlate> plateList = new List<UIClubChatPlate>();
	private string lastMessageText = string.Empty;
	private bool useLocalCensor = false;	// flag used for local testing
	private int postsInTime = 0;
	private bool awaitingCensor = false;

	
	#endregion
	
	#region Events/Notification Listeners & Handlers
	private void Awake()
	{
		UIEventListener.Get(PostButton).onClick += SendWallPost;		
	}

	private void OnEnable()
	{
		MessageInput.defaultText = Localization.Localize("write_something", "Write Something", false) + "...";
		// Re-enabling clears the post count.
		postsInTime = 0;
		StopCoroutine("ThrottleTimer");
	}
	
	private void Start()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, "OnClubWallPostResponse");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnNoConnectionPopupEvent");
		
		if (useLocalCensor)
		{
			NotificationCenter.DefaultCenter.AddObserver(this, "OnCensorTextComplete");
		}
	}
	
	private void OnDestroy()
	{
		StopAllCoroutines();
		
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnNoConnectionPopupEvent");
		NotificationCenter.DefaultCenter.RemoveObserver(this, "OnClubWallPostResponse");
	}
	
	#endregion
	
	#region I/O
	
	private System.Collections.IEnumerator UpdatePlatesWhenReady()
	{
		yield return new WaitForEndOfFrame();
		RefreshDisplay();
	}
	
	public void RefreshDisplay()
	{
		if(MonoSingleton<UIClub>.Instance == null)
			return;
		
		if(MonoSingleton<UIClub>.Instance.currentClubInfo == null)
			return;

		var posts = MonoSingleton<UIClub>.Instance.currentClubInfo.wallPosts;
		
		dynamicTable.ClearData();

		// Post timestamps are Unix seconds, converted from this epoch to local time to find each
		// post's weekday.
		DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);
		// Starting from today's weekday means today's posts get no separator; e.g. if today is
		// Tuesday and the posts fall on Tuesday, Tuesday, Monday, one "Monday" separator goes in
		// before the Monday post.
		DayOfWeek dayOfWeek = DateTime.Now.DayOfWeek;

		posts.ForEach(member =>
		              {if (MonoSingletonSelfGenerating<SocialManager>.Instance.IsBlockedPlayer(member.MemberId)) { return;}

		    
		    var currentPostDay = epoch.AddSeconds(member.timestamp).ToLocalTime().DayOfWeek;
		    
		    if (currentPostDay != dayOfWeek)
		    {
		        // A separator is a ClubWallPost with only its message set, to the weekday name.
		        var separatorObject = new ClubWallPost();
		        separatorObject.message = currentPostDay.ToString();
		        dynamicTable.AddData(separatorObject);
		        dayOfWeek = currentPostDay;
		    }

		    dynamicTable.AddData(member);
		});
	}
	#endregion
	
	#region Private Methods
	private IEnumerator ThrottleTimer()
	{
		float timer = 0f;
		// Adds each frame's Time.deltaTime until 12 seconds have built up, then clears the count
		// so posting is allowed again.
		while (timer < THROTTLE_TIMER)
		{
			timer += Time.deltaTime;
			yield return null;
		}
		postsInTime = 0;
	}
	#endregion

	#region Button Callback Methods
	public void WallChatInputSubmit()
	{
		SendWallPost(null);
	}

	public void SendWallPost(GameObject sender = null)
	{
		MessageInput.text = MessageInput.text.Trim();

		// The single & evaluates every test, and all four must hold: the text is non-empty after
		// trimming, differs from the last text sent, fewer than THROTTLE_COUNT posts are in the
		// window, and the throttle message is hidden.
		if(!string.IsNullOrEmpty(MessageInput.text) & !MessageInput.text.Equals(lastMessageText) & postsInTime < THROTTLE_COUNT  & !ThrottleMessage.activeSelf)
		{
			// Recorded before sending, so the same text is refused next time and the no-connection
			// popup can put it back.
			lastMessageText = MessageInput.text;
			if (!useLocalCensor)
			{
				FinishWallPost(MessageInput.text);
			}
			else
			{
				StartCoroutine(MonoSingletonSelfGenerating<Censor>.Instance.CensorText_Async(MessageInput.text));
				awaitingCensor = true;
			}
		} 
		else if (postsInTime >= THROTTLE_COUNT)
		{
			// Over the limit, the typed text is dropped and the throttle message is shown, and
			// posts stay refused while it is active.
			MessageInput.text = string.Empty;
			
			if (!ThrottleMessage.activeSelf) {
				NGUITools.SetActive(ThrottleMessage, true);
			}
		}
		else if(MessageInput.text.Equals(lastMessageText) || ThrottleMessage.activeSelf)
		{
			// Repeated text, or text typed while the throttle message is up, is cleared without
			// sending.
			MessageInput.text = string.Empty;
		}
	}
	
	private void FinishWallPost(string message)
	{
		
		MonoSingletonSelfGenerating<ClubManager>.Instance.ClubWallPost(MonoSingleton<UIClub>.Instance.currentClubInfo.publicId, message);
		MessageInput.text = string.Empty;
		// Only the first post of a window starts the timer, so the window runs from that post;
		// e.g. posts at 0s, 5s and 8s fill it, and a post at 10s is refused.
		if (postsInTime == 0)
		{
			StartCoroutine("ThrottleTimer");
		}
		postsInTime++;
	}

	public void OnCensorTextComplete(Notification n)
	{
		FinishWallPost((string)n.data["text"]);
		awaitingCensor = false;
	}

	private void OnClubWallPostResponse(Notification notification = null)
	{
		if (notification != null && notification.data != null)
		{
			if (notification.data.Contains("success"))
			{
				bool success = (bool)notification.data["success"];
				if (!success)
				{
					string error = notification.data.ContainsKey("error") ? notification.data["error"].ToString() : null;
					// The origin string here is the one OnNoConnectionPopupEvent checks to pick
					// out this board's popup.
					NoConnectionPopup.ShowPopup("ClubsScene:ChatBoard", error);
				}
				else
				{
					RefreshDisplay();
				}
			}
		}
	}
	
	public void OnNoConnectionPopupEvent(Notification n)
	{
		// Popup events from other origins are ignored.
		if (!n.data["origin"].ToString().Equals("ClubsScene:ChatBoard")) return;


		NoConnectionPopup.ClickAction action = (NoConnectionPopup.ClickAction)n.data["event"];

		if (action == NoConnectionPopup.ClickAction.Yes)
		{
			// Yes puts the failed text back into the input and clears lastMessageText, so sending
			// the same text again passes the duplicate check.
			MessageInput.text = lastMessageText;
			lastMessageText = string.Empty;
		}
		else if (action == NoConnectionPopup.ClickAction.Ok)
		{
			// Ok drops the text but still clears lastMessageText, so the same message can be typed
			// and sent again.
			lastMessageText = string.Empty;
		}
	}
	#endregion
}
