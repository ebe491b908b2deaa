// The side tabs of the player profile: shows one tab's page at a time and keeps the counts on the
// tab buttons (friends, following, followers, wall posts) up to date.
using UnityEngine;

public class ProfileTabController : MonoBehaviour
{
	// One page per ProfileTab value, in the enum's order.
	public GameObject[] tabPages = new GameObject[0];
	public UILabel friendsCountLabel;
	public UILabel followingCountLabel;
	public UILabel followersCountLabel;
	public UILabel wallPostsCountLabel;

	public ProfileTab CurrentTab { get; private set; }

	void Awake()
	{
		NotificationCenter.DefaultCenter.AddObserver(this, UIPlayerProfileHandler.OnPlayerProfileUpdate);
		// A tap on a side button shows its tab's page (buttons in ProfileTab's order).
		TabButtonsController buttons = GetComponent<TabButtonsController>();
		if (buttons != null) buttons.onTabSelected += index => SelectTab((ProfileTab)index);
	}

	// The page of the chosen tab shows once the profile has arrived; a page's list is told which tab it lists.
	void OnPlayerProfileUpdate(Notification notification)
	{
		SelectTab(CurrentTab);
		UpdateProfileStats();
	}

	public void SelectTab(ProfileTab tab)
	{
		CurrentTab = tab;
		for (int i = 0; i < tabPages.Length; i++)
		{
			NGUITools.SetActive(tabPages[i], i == (int)tab);
			if (i == (int)tab && tabPages[i] != null) tabPages[i].SendMessage("SelectTab", tab, SendMessageOptions.DontRequireReceiver);
		}
	}

	public void HideAllTabs()
	{
		foreach (GameObject page in tabPages)
		{
			NGUITools.SetActive(page, false);
		}
	}

	public void UpdateProfileStats()
	{
		UIPlayerProfileHandler handler = MonoSingleton<UIPlayerProfileHandler>.Instance;
		PlayerProfile profile = handler != null ? handler.currentProfile : null;
		if (profile == null)
		{
			return;
		}
		SetCount(friendsCountLabel, profile.friends.Count);
		SetCount(followingCountLabel, profile.following.Count);
		SetCount(followersCountLabel, profile.followers.Count);
		SetCount(wallPostsCountLabel, profile.WallPosts.Count);
	}

	private static void SetCount(UILabel label, int count)
	{
		if (label != null)
		{
			label.text = count.ToString();
		}
	}
}
