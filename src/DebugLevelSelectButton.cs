/*
 * One button in the debug level grid. Setup fills the labels, the lock and the highlight from a
 * level definition and remembers the level name. A click stores that name in the static
 * nextLevelToLoad and notifies the parent grid. After 0.2 seconds it hides the level selector,
 * makes the level current and loads the right game scene.
 */
using UnityEngine;

public class DebugLevelSelectButton : MonoBehaviour {
	public UILabel levelNameLabel;
	public UISprite buttonSprite;
	public UISprite highlightSprite;
	public UILabel reelsetLabel;
	public UILabel minigameLabel;
	public UISprite minigameBackground;
	public UISprite lockSprite;
	
	private string levelName = string.Empty;
	
	public void Setup(LevelDefinition level) {
		levelName = level.levelName;
		levelNameLabel.text = level.levelName;
		reelsetLabel.text = level.machineType.ToString();
		
		// These machine types show no mini-game, so their label is emptied and its background
		// hidden.
		if (level.machineType != SlotMachine.MachineType.BlazingSevens && 
			level.machineType != SlotMachine.MachineType.FiveStar && 
			level.machineType != SlotMachine.MachineType.Knight &&
			level.machineType != SlotMachine.MachineType.Pyramid &&
			level.machineType != SlotMachine.MachineType.Starburst) {
			minigameLabel.text = level.miniGame.ToString();
		} else {
			// hide minigame label and background
			minigameLabel.text = string.Empty;
			NGUITools.SetActive(minigameBackground.gameObject, false);
		}

		if (!level.IsAvailableRightNow) {
			// The lock and release date appear only for unavailable levels whose release is still
			// in the future; other unavailable levels look normal.
			if ((level.releaseDateTime - System.DateTime.Now).TotalDays > 0) {
				NGUITools.SetActive(lockSprite.gameObject, true);
				minigameLabel.text = level.releaseDate;
				minigameLabel.color = Color.red;
				minigameBackground.color = Color.black;
			}
		}

		// Marks the level that is already current.
		if (LevelManager.CurrentLevel.levelName == levelName) {
			// highlight it
			NGUITools.SetActive(highlightSprite.gameObject, true);
		}

		buttonSprite.color = level.buttons;
	}

	/// <summary>
	/// Static, so the grid's LevelSelected handler can read the name that was just chosen.
	/// </summary>
	public static string nextLevelToLoad = string.Empty;

	void OnClick() {
		// The delay lets LevelSelected show the label and the fade panel before the load starts.
		Invoke("ButtonClicked", 0.2f);
		nextLevelToLoad = levelName;
		
		gameObject.SendMessageUpwards("LevelSelected");
	}

	void ButtonClicked() {
		// Falls back to the scripted panel when no tweak panel instance exists.
		if (DebugTweakPanel.Instance != null)
		{
			DebugTweakPanel.Instance.ShowLevelSelector(false);
		}
		else
		{
			ScriptedDebugPanel.Instance.content.levelSelector.gameObject.SetActive(false);
		}
		
		LevelAtlasLoader.loadedFromMenu = true;
		
		LevelManager.Instance.SetCurrentLevel(levelName, true);
		string scene = Application.loadedLevelName;
		// From the main menu or the generic scene, the game scene is built from GamePathName, for
		// example "X" gives "X_Game"; otherwise the current scene reloads.
		if (Game.currentScene == Game.SceneTypes.MainMenuScene || scene == "Generic_Game") {
			scene = SlotsApp.GamePathName + "_Game";
		}
		
		SLCWrapper.LoadLevel(scene);
		
	}
}
