/*
 * Shows a level name and level icon for either the local player or a given profile. The level
 * comes from a pinned index once one has been passed to UpdateProfile. Otherwise it is the
 * manager's current level when the display is local or the profile is the player's own, and the
 * profile's stored level in all other cases. Local displays observe the OnUpdate notification and
 * refresh on it. In the lobby, a click opens the achievement flyout when the level in progress has
 * tasks.
 */
using UnityEngine;

public class AchievementLevelDisplay : MonoBehaviour {

	[SerializeField] private UILabel levelNameLabel;
	[SerializeField] private AchievementLevelIcon levelIcon;

	[SerializeField] private PlayerProfile cachedProfile;
	public PlayerProfile Profile
	{
		get
		{
			return cachedProfile;
		}
		set
		{
			cachedProfile = value;
		}
	}

	[SerializeField] private bool fromLocal;
	[SerializeField] private bool inLobby;
	
	/// <summary>
	/// -1 means no pinned level; once UpdateProfile gets a non-negative index, every later call
	/// uses it, including calls without an argument, and nothing in this class resets it.
	/// </summary>
	private int fixedLevelIndex = -1;


	void Awake()
	{
		if(fromLocal) 
		{
			// Only local displays observe OnUpdate, which AchievementLevelUIHandler posts one
			// second after server or task updates.
			NotificationCenter.DefaultCenter.AddObserver(this, AchievementLevelUIHandler.OnUpdate);
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void OnUpdate()
	{
		if(fromLocal)
		{
			UpdateProfile();
		}
	}

	public void UpdateProfile(int levIndex = -1)
	{
		if(MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance == null)
		{
			return;
		}

		if (levIndex >= 0 ) {
			fixedLevelIndex = levIndex;
		}

		if (fixedLevelIndex >= 0) {
			// The pinned path passes an empty name, so the name label is cleared and only the icon
			// shows the level.
			Refresh (string.Empty, fixedLevelIndex);
			return;
		}
		
		if (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.CurrentLevelDefinition != null 
		    && (fromLocal || (cachedProfile != null && cachedProfile.me)))
		{
			Refresh (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.CurrentLevelDefinition.Name,
				MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.CurrentLevelIndex);
		} else if (cachedProfile != null) 
		{
			Refresh (MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.GetLevelNameForIndex( cachedProfile.AchievementLevel), cachedProfile.AchievementLevel);
		}
	}
	
	private void Refresh (string levelName, int levelIndex)
	{
		// Unity's null check on objects lets a display have only a name label or only an icon.
		if(levelNameLabel)
		{
			levelNameLabel.text = levelName;
		}

		if(levelIcon)
		{
			levelIcon.SetLevel(levelIndex);
		}
	}

	void OnClick()
	{
		if(inLobby && MonoSingletonSelfGenerating<AchievementLevelingManager>.Instance.LevelInProgress.tasks.Length > 0)
		{
			MonoSingletonSelfGenerating<AchievementLevelUIHandler>.Instance.ShowFlyout(this.gameObject, AchievementLevelUIHandler.FlyoutPoint.Lobby);
		}
	} 
}
