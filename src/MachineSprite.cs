/*
 * Sets a machine button's sprite, or its title sprite, from the machine name in the current atlas,
 * and greys it out for lockedVipLevel.
 */
using UnityEngine;

public class MachineSprite : MachineDisplay
{
	
	private UISprite _machineSprite;
	private UISprite machineSprite
	{
		get
		{
			if (_machineSprite == null)
			{
				_machineSprite = GetComponent<UISprite>();
			}
			return _machineSprite;
		}
	}

	[SerializeField]
	private bool isTitle;

	/// <summary>
	/// Depth recorded on the first title load, so each reload sets base+1 instead of climbing by
	/// one every update.
	/// </summary>
	private int? baseDepth;

	/// <summary>
	/// Half-grey tint used only for lockedVipLevel; every other state resets the sprite to white.
	/// </summary>
	Color LOCKED_TINT = new Color(0.5f, 0.5f, 0.5f);

	[SerializeField]
	private bool disableIfEmpty = true;

	public override void onUpdate(MachineStateManager_03.MachineButtonState state)
	{
		// The texture is reloaded on every update, so a title sprite's depth is reapplied each
		// time.
		loadTexture(machineName);

		if (state == MachineStateManager_03.MachineButtonState.lockedVipLevel)
		{
			machineSprite.color = LOCKED_TINT;
		}
		else
		{
			machineSprite.color = Color.white;
		}
	}

	private void loadTexture(string unlockedGame)
	{
		NGUITools.SetActive(machineSprite.gameObject, true);
		string gameServerName = SlotsApp.game.ToString();

		UIAtlas currAtlas = machineSprite.atlas;
		if (isTitle)
		{
			if (currAtlas.GetSprite(unlockedGame + "_title") != null)
			{
				machineSprite.spriteName = unlockedGame + "_title";
				if (baseDepth == null)
				{
					baseDepth = machineSprite.depth;
				}
				machineSprite.depth = baseDepth.Value + 1;
			}
			else
			{
				// A missing sprite is hidden only in play mode and only when disableIfEmpty is
				// set, so the editor still shows it.
				if (disableIfEmpty && Application.isPlaying)
				{
					machineSprite.enabled = false; ;
				}
			}
		}
		else
		{
			machineSprite.spriteName = unlockedGame;
			// The non-title path assigns the name even when the atlas lacks it, then hides the
			// sprite.
			if (currAtlas.GetSprite(unlockedGame) == null && disableIfEmpty && Application.isPlaying)
			{
				machineSprite.enabled = false; ;
			}
		}
		machineSprite.MakePixelPerfect();
	}
}
