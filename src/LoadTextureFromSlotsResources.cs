/*
 * On Awake, builds a texture name from textureName, prefixed with the configured game path if useGamePrefix is set. It loads that
 * texture as a .png and assigns it to the target UITexture.
 */
using UnityEngine;

public class LoadTextureFromSlotsResources : MonoBehaviour
{
	public string textureName;
	public UITexture attachTextureToTarget;
	
	public bool useGamePrefix = true;
	
	
	void Awake()
	{
		string prefix = useGamePrefix ? App.Configuration.appConfig.gamePathName : "";
		
		string textureToLoad = prefix + textureName;		
		attachTextureToTarget.mainTexture = SlotsResources.Load<Texture>(textureToLoad, ".png", true);
	}
}
