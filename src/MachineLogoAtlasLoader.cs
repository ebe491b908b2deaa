/*
 * Points the shared reference atlas at the current color theme's logo atlas and marks it dirty, so
 * widgets using it redraw with that theme's logos.
 */
using UnityEngine;

public class MachineLogoAtlasLoader : AtlasLoader
{
    protected override void LoadCorrectAtlas()
    {
        if (referenceAtlas == null)
        {
            Debug.LogError("MachineLogoAtlasLoader. ReferenceAtlas is null");
            return;
        }        
        referenceAtlas.replacement = GameColorTheme.currentGameColorTheme.gameLogos;
        referenceAtlas.MarkAsDirty();
    }
}
