/*
 * Shows the current machine's logo. It uses the theme's logo atlas when that atlas has a sprite
 * named after the level, and otherwise the level definition's texture. SetGame runs from the hook
 * chosen by doWhen; with OnEnable it runs on every enable.
 */
using UnityEngine;
using System.Collections.Generic;

public class CurrentMachineLogo : MonoBehaviour {

	public enum DoWhen
	{
		Awake,
		Start,
		OnEnable
	}

	public UITexture machineTexture;
	public UISprite machineSprite;
	public UISprite machineTitleSprite;

	[SerializeField]
	private List<GameMachineUnlockSettings> gameSettings = new List<GameMachineUnlockSettings>();

	private bool useSprites = false;
	public DoWhen doWhen = DoWhen.Awake;

	void Awake()
	{
		if(doWhen == DoWhen.Awake)
		{
			SetGame();
		}
	}

	void Start () 
	{
		if(doWhen == DoWhen.Start)
		{
			SetGame();
		}
	}

	void OnEnable()
	{
		if(doWhen == DoWhen.OnEnable)
		{
			SetGame();
		}
	}

	public void SetGame()
	{
		string gamePathName = App.Configuration.appConfig.gamePathName;
		UIAtlas atlas = GameColorTheme.currentGameColorTheme.gameLogos;
		string levelName = LevelManager.CurrentLevel.levelName;
		
		bool loadFromTexture = true;
		if(atlas)
		{
			if(atlas.GetSprite(levelName) != null)
			{
				machineSprite.atlas = atlas;
				NGUITools.SetActive(machineSprite.gameObject, true);
				loadFromTexture = false;
			}
			else
			{
				NGUITools.SetActive(machineSprite.gameObject, false);
				loadFromTexture = true;
			}

			machineTitleSprite.atlas = atlas;
			// The title sprite is shown only if the atlas has a sprite named after the level with
			// "_title" added. It is drawn one depth above the logo.
			NGUITools.SetActive(machineTitleSprite.gameObject, machineTitleSprite.atlas.GetSprite(levelName + "_title") != null);
			machineSprite.spriteName = levelName;
			machineTitleSprite.spriteName = levelName + "_title";
			machineTitleSprite.depth = machineSprite.depth + 1;
			machineTitleSprite.MakePixelPerfect();
		}
		else
		{
			NGUITools.SetActive(machineSprite.gameObject, false);
			NGUITools.SetActive(machineTitleSprite.gameObject, false);
		}

		if(loadFromTexture)
		{
			NGUITools.SetActive(machineTexture.gameObject, true);
			loadTexture(levelName);
		}
		else
		{
			NGUITools.SetActive(machineTexture.gameObject, false);
		}
	}

	private void loadTexture(string machineName)
	{
		LevelDefinition levelDef = LevelManager.Instance.GetLevelDefinition(machineName);
		
		// loadTexture is only called with the current level's name, so the definition checked here
		// and CurrentLevel refer to the same level.
		if(levelDef)
		{
			if(levelDef.gameLogo)
			{
				Texture machineTex = LevelManager.CurrentLevel.gameLogo;
				machineTexture.mainTexture = machineTex;
				machineTexture.MakePixelPerfect();
			}
			else
			{
				Debug.LogError("No Game Logo defined in " + levelDef.levelName);
			}
		}
	}
}
