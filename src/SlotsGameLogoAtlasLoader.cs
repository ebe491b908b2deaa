using UnityEngine;

// This class loads a game logo from the color theme into the current reference atlas
// Use it in game to have the correct game logo appear without various net atals to handle the different colors
public class SlotsGameLogoAtlasLoader : AtlasLoader
{
	/// <summary>
	/// Points the shared reference atlas at the current theme's logos, so every widget using that
	/// atlas shows the themed logo without needing one atlas per colour.
	/// </summary>
	protected override void LoadCorrectAtlas()
	{		
        // Without a reference atlas there is nothing to redirect, so the load is abandoned after
        // logging.
        if (referenceAtlas == null)
        {
        	Debug.LogError("UmbrellaLogoAtlasLoader. ReferenceAtlas is null");
            return;
        }
		
        // NGUI barfs when you replace the sprite list, so we do this instead.
        referenceAtlas.replacement = GameColorTheme.currentGameColorTheme.gameLogos;
		// Widgets already drawn from the atlas refresh only once it is marked dirty.
		referenceAtlas.MarkAsDirty();
	}
}
