/*
 * Shows a window announcing a newly unlocked slot machine and, on request, switches to it. A
 * caller passes the unlocked machine's name to SetGame. SetGame reads that machine's level
 * definition to set the play button and release-date label, then picks sprite or texture artwork
 * from the settings entry of the game currently running, and adds a localized subtitle outside
 * English. The play button, wired in Awake, hands the unlocked name to LevelManager and starts the
 * level transition; isTransitioning blocks repeat clicks until the window is enabled again.
 * OnFinished drops the logo texture and hides the window.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

public class NewMachineUnlockedWindow : MonoBehaviour
{
	/// <summary>
	/// Entries are set in the inspector, one per host game, and looked up by gameName, so the first
	/// entry wins when names repeat.
	/// </summary>
	[SerializeField]
	private System.Collections.Generic.List<GameMachineUnlockSettings> gameSettings = new System.Collections.Generic.List<GameMachineUnlockSettings>();
	private System.Collections.Generic.List<GlobalGameNames.GameNames> _showInGames;
	private System.Collections.Generic.List<GlobalGameNames.GameNames> showInGames
	{
		get
		{
			// Built once on first access; later edits to gameSettings are not reflected in the
			// cached list.
			if (_showInGames == null)
			{
				_showInGames = new System.Collections.Generic.List<GlobalGameNames.GameNames>();
				foreach (GameMachineUnlockSettings settings in gameSettings)
				{
					_showInGames.Add(settings.gameName);
				}
			}
			return _showInGames;
		}
	}
	public UILabel dateLockLabel;
	public UILabel subtitleLabel;
	public UITexture gameTexture;
	public UISprite machineSprite;
	public UISprite machineTitleSprite;
	public string gameName = "BibleSlots";
	private string unlockedGame;
	public GameObject playNowButton;
	private bool isTransitioning = false;
	
	void Awake()
	{
		// Replaces any inspector value with the running game's name.
		gameName = SlotsApp.game.ToString();
		
		if (playNowButton != null)
			UIEventListener.Get (playNowButton.gameObject).onClick += onPlayButtonClicked;
	}

	private GameMachineUnlockSettings GetGameSettings(GlobalGameNames.GameNames name)
	{
		// Returns null when no entry matches; the error is logged and the null is passed back to
		// the caller.
		GameMachineUnlockSettings settings = gameSettings.FirstOrDefault(s => s.gameName == name);
		if (settings == null)
		{
			Debug.LogError("Didn't find a game setting for " + name + " in machine unlock.");
		}
		return settings;
	}
	
	void OnEnable()
	{
		// Clears the click lock each time the window is shown again, so a reused window accepts a
		// new Play click.
		isTransitioning = false;
	}
	
	public bool EnabledInThisGame()
	{
		// True only when gameSettings has an entry for the game that is currently running.
		if (showInGames.Contains(SlotsApp.game))
		{
			return true;
		}
		return false;
	}
	
	public void SetGame(string gameName)
	{
		unlockedGame = gameName;
		var unlockedLevelDefinition = LevelManager.Instance.GetLevelDefinition(unlockedGame);
		// On an unknown name the method stops here, leaving the button, labels and artwork as the
		// previous call set them.
		if (unlockedLevelDefinition == null)
		{
			Debug.LogError("Could not find level definition " + unlockedGame);
			return;
		}

		if(unlockedLevelDefinition.IsAvailableRightNow)
			NGUITools.SetActive(playNowButton, true);
		else
			NGUITools.SetActive(playNowButton, false);
		
		// Coming-soon machines get a label built from two localized phrases around the release
		// date.
		if(LevelManager.isMachineComingsoon(unlockedLevelDefinition))
		{
			NGUITools.SetActive(dateLockLabel.gameObject, true);
			dateLockLabel.text = Localization.Localize("come_back_on") + " " + unlockedLevelDefinition.releaseDate + " " + Localization.Localize("to_play_exclamation");
		}
		else
		{
			NGUITools.SetActive(dateLockLabel.gameObject, false);
			dateLockLabel.text = string.Empty;
		}

		// Settings are chosen by the host game, not by the unlocked machine, so the host decides
		// between sprite and texture display.
		GameMachineUnlockSettings settings = GetGameSettings(SlotsApp.game);

		if (settings.useSprites)
		{
			NGUITools.SetActive(gameTexture.gameObject, false);
			NGUITools.SetActive(machineSprite.gameObject, true);
			NGUITools.SetActive(machineTitleSprite.gameObject, settings.useSpritesAndTitle);
			
			string gameNameString = SlotsApp.game.ToString();
			
			UIAtlas atlas = GameColorTheme.currentGameColorTheme.gameLogos;
			
			machineSprite.atlas = atlas;
			machineTitleSprite.atlas = atlas;
			
			// Sprite names come from the unlocked game name; for a name X the atlas needs sprites
			// named X and X_title.
			machineSprite.spriteName = unlockedGame;
			machineTitleSprite.spriteName = unlockedGame + "_title";
			
			// One depth above the machine sprite, so the title draws on top of it.
			machineTitleSprite.depth = machineSprite.depth + 1;
			machineTitleSprite.MakePixelPerfect();
		}
		else
		{
			NGUITools.SetActive(gameTexture.gameObject, true);
			NGUITools.SetActive(machineSprite.gameObject, false);
			NGUITools.SetActive(machineTitleSprite.gameObject, false);
			loadTexture(unlockedGame);
		}

		// English shows no subtitle; other languages try a localized name.
		if (Localization.instance.currentLanguage != "en")
		{
			ShowGameTitleSubtitle();
		}
		else
		{
			NGUITools.SetActive(subtitleLabel.transform.parent.gameObject, false);
		}
	}

	void ShowGameTitleSubtitle()
	{
		subtitleLabel.text = Localization.Localize(unlockedGame);
		// When localization returns the key unchanged, it is treated as having no translation and
		// the subtitle box is hidden.
		if (subtitleLabel.text == unlockedGame)
		{
			NGUITools.SetActive(subtitleLabel.transform.parent.gameObject, false);
		}
		else
		{
			NGUITools.SetActive(subtitleLabel.transform.parent.gameObject, true);
			subtitleLabel.gameObject.AddComponent("TypewriterEffect");
		}
	}
	
	void loadTexture(string unlockedGame)
	{
		LevelDefinition levelDefinition = LevelManager.Instance.GetLevelDefinition(unlockedGame);
		// Unity object truth test: an unknown name loads nothing and leaves the texture as it was.
		if(levelDefinition)
		{
			Texture gameLogo = levelDefinition.gameLogo;
			// A missing logo is logged but still assigned, which clears the texture.
			if(!gameLogo)
			{
				Debug.LogError("No Game Logo in LevelDefinition " + levelDefinition.levelName);
			}
			gameTexture.mainTexture = gameLogo;
			gameTexture.MakePixelPerfect();
		}
	}

	private void OnFinished()
	{
		// Dropping the reference first lets UnloadUnusedAssets release the logo texture.
		gameTexture.mainTexture = null;
		Resources.UnloadUnusedAssets();
		NGUITools.SetActive(gameObject, false);
	}

	private void onPlayButtonClicked(GameObject sender)
	{
		if (isTransitioning)
			return;

		// Found by scene search; when none exists the click only logs and the lock stays off, so
		// it can be retried.
		LevelManager levelManager = FindObjectOfType(typeof(LevelManager)) as LevelManager;

		if (levelManager == null)
		{
			Debug.LogError("Cannot switch machines when starting the game scene in editor, start from the main menu first");
		}
		else
		{
			// Set before the transition calls, so a second click during them is ignored.
			isTransitioning = true;

			MonoSingletonSelfGenerating<SlotsEngine>.Instance.AddOverlay("NewMachineUnlockedWindow(blocking)");

			// Loading waits 1.5 seconds after the transition starts, and the unlocked name, not
			// the running game, becomes the current level.
			levelManager.loadLevelDelay = 1.5f;
			levelManager.SetCurrentLevel(this.unlockedGame);
			levelManager.StartTransitionToLevel();

			GameControlUI.Instance.HideStatusBar(ToggleStatusBarPosition.ControlsType.BottomStatusBar);

			// Other listeners are told that a level load is coming, with an empty payload.
			NotificationCenter.DefaultCenter.PostNotification(this, "OnLevelLoadingSoon", new Hashtable());
		}
	}

	private void onCancelButtonClicked(GameObject sender)
	{
		OnFinished();
	}
}
