/*
 * Shows the current level's logo on this NGUI sprite, and fills in the game-logo atlas from the
 * color theme if none is set. Awake caches the sprite and, if asked, sets it. OnEnable turns the
 * sprite back on and, if asked, sets it again, adding the title suffix when isTitle is on.
 * SetLogoToMachine hides the sprite when the atlas has no sprite of that name, but it still
 * assigns the name.
 */
using UnityEngine;

/// <summary>
/// puts this attached UISprite's spriteName to that of current machine's game logo name
/// </summary>
[RequireComponent(typeof(UISprite))]
public class SetUISpriteToMachineLogo : MonoBehaviour
{
    public bool setToCurrentMachineOnAwake;
    public bool setToCurrentMachineOnEnable;
	public bool isTitle = false;
	
    private UISprite sprite;
	private string titlePath = "_title";
	
	void Awake() {
		if(isTitle) {
			// The title variant survives only for GAME_ULTRAX under GAME_IFREE_SLOTS. In any other
			// case the whole object is destroyed and the rest of Awake is skipped, so the sprite
			// stays uncached.
			if(GlobalGameNames.currentGame != GlobalGameNames.GameNames.GAME_ULTRAX || SlotsApp.umbrellaGame != UmbrellaGames.GameNames.GAME_IFREE_SLOTS) {
				Destroy(gameObject);
				return;
			}
		}
        sprite = gameObject.GetComponent<UISprite>();
        if(sprite.atlas == null) {
			sprite.atlas = GameColorTheme.currentGameColorTheme.gameLogos;
        }
        if(!setToCurrentMachineOnAwake)  {
            return;
        }
        if(LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.levelName != string.Empty) {
			SetLogoToMachine(LevelManager.CurrentLevel.levelName);
        }
	}
	
    void OnEnable() {
        EnableSprite(true);
        if(!setToCurrentMachineOnEnable) {
            return;
        }
        if(LevelManager.CurrentLevel != null && LevelManager.CurrentLevel.levelName != string.Empty) {
			// Only this path adds titlePath. Awake passes the bare level name even when isTitle is
			// on.
			SetLogoToMachine(LevelManager.CurrentLevel.levelName + (isTitle == true ? titlePath : string.Empty));
        }
    }

    public void SetLogoToMachine(string machineName) {
        if (!sprite) {
            sprite = gameObject.GetComponent<UISprite>();
        }
		// With a null atlas nothing is checked and the sprite keeps its current enabled state.
		// Only OnEnable turns a hidden sprite back on.
		if(sprite.atlas != null && sprite.atlas.GetSprite(machineName) == null) {
			EnableSprite(false);
		}
		sprite.spriteName = machineName;
    }

    private void EnableSprite(bool isEnabled) {
        // The sprite can still be null here when Awake returned early, so this exits quietly
        // instead of throwing.
        if(sprite == null) {
            return;
        }
        sprite.enabled = isEnabled;
    }
}
