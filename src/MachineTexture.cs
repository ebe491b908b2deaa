/*
 * When the display root is initialized, puts the machine's game logo from its LevelDefinition onto
 * a UITexture. The UITexture comes from the serialized field, or else from the same object, and
 * can optionally be resized pixel-perfect.
 */
using UnityEngine;

public class MachineTexture : MachineDisplay
{
	[SerializeField] UITexture gameTexture;
	[SerializeField] bool isTitle = false;
	[SerializeField] bool makePixelPerfect = true;

    public override void UpdateDisplay(MachineStatePayload machineInfo, UpdateCondition condition)
    {
		if (condition == UpdateCondition.OnDisplayRootInitialized)
        {
            loadTexture(displayRoot.MachineName);
        }
    }

	void loadTexture (string unlockedGame)
	{
		LevelDefinition levelDef = LevelManager.getLevelDefinition(unlockedGame);
		Texture tex = null;

		// If no definition is found, tex stays null, and the widget's texture is cleared below.
		if(levelDef)
		{
			tex = levelDef.gameLogo;
			if(!tex)
			{
				Debug.LogError("No gameLogo defined in LevelDefinition " + levelDef.name);
			}
		}

		if(gameTexture == null)
		{
			gameTexture = GetComponent<UITexture>();
			if(gameTexture == null)
			{
				Debug.LogError("No UITexture assigned to MachineTexture, and one wasn't found on the object. Can't assign a texture on " + unlockedGame + "." + gameObject.name);
				// Without a target widget nothing else can be set.
				return;
			}
		}
		
		// A null tex is still assigned, so a missing logo empties the widget instead of leaving an
		// earlier image in place.
		gameTexture.mainTexture = tex;

		if(makePixelPerfect)
		{
			gameTexture.MakePixelPerfect();
		}
	}
}
