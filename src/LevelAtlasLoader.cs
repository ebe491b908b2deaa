using Wellezo.Slots.Core;

using System;
using UnityEngine;
using Wellezo.Core.Util;

public class LevelAtlasLoader : MonoBehaviour
{
	public static bool portraitScreen; //Not sure what this for or who is using it
	
	private ScreenOrientation lastScreenOrientation;
	/// <summary>
	/// Recorded at construction, before Awake runs.
	/// </summary>
	private int lastScreenHeight = Screen.height;
	private int lastScreenWidth = Screen.width;
	
	
	public UIAtlas symbolsReferenceAtlas; // This is the atlas that gets loaded from the level definition
	
	GameObject symbolsReplacementAtlas; //This is the one that gets loaded at runtime if the level downloadOnly
	

	/// <summary>
	/// This is for the artist and holds default level settings used in the editor.
	/// </summary>
	[Serializable]
	public class SlotGameDefaultLevelSettings
	{
		public bool disableSymbolSwapInEditor;
	}
	
	public SlotGameDefaultLevelSettings defaultLevelInEditor;

	private static LevelAtlasLoader _instance = null;
		
	public static LevelAtlasLoader Instance
	{
		get
		{
			if( _instance == null )
			{
				_instance = FindObjectOfType( typeof( LevelAtlasLoader ) ) as LevelAtlasLoader;

				if( _instance == null )
				{
					Debug.Log( "No LevelAtlasLoader present in " + Application.loadedLevelName );
				}
			}
						
			return _instance;
		}
	}

	/// <summary>
	/// Static, so it keeps its value for as long as the app runs.
	/// </summary>
	public static bool loadedFromMenu = false; // Does this persist between levels?

	public void Awake()
	{
		Init();
	}
	
	public void Init()
	{
		lastScreenOrientation = Screen.orientation;
	}
	

	/// <summary>
	///  This is how we load an atlas that is present or an atlas that is on disk. 
	/// </summary>
	public bool LoadAtlases(LevelDefinition levelDefinitionToLoad = null)
	{
		// Atlas prefab names are the level name followed by "_symbols", loaded from a bundle named
		// after the level.
		string repl = "_symbols";
		string returnString = String.Empty;
		string replacementAtlasBackground = String.Empty;
		bool downloadOnly = false;
		
		if(levelDefinitionToLoad == null)
		{
			// Always empty at this point, so the current level is always read when no definition
			// is passed.
			if(returnString == String.Empty)
		    {
				if(LevelManager.Instance == null)
				{
					Debug.LogError("Level manager is null"); 
					return false;
				}
	
				returnString  			  = LevelManager.CurrentLevel.levelName;
				replacementAtlasBackground = LevelManager.CurrentLevel.backgroundSetName;
				downloadOnly = LevelManager.CurrentLevel.downloadOnly;
				// Only the current-level path records the level name in PlayerPrefs.
				PlayerPrefs.SetString("amp_prop_lmp", returnString);
				
			}
		}
		else
		{
			returnString  			  = levelDefinitionToLoad.levelName;
			// With an explicit definition the background name is built from the level name rather
			// than read from the definition.
			replacementAtlasBackground = returnString + "_BG";
			downloadOnly = levelDefinitionToLoad.downloadOnly;
		}
		
		//if the level is connected to the atlas then we never need to destroy it
		//as would cause an error of OnDestroy of not connected element
		LevelDefinition levelDef = levelDefinitionToLoad != null ? levelDefinitionToLoad : LevelManager.CurrentLevel;
		if(levelDef.symbolsAtlas && !downloadOnly)
		{
			Debug.LogError("Jane Doe: Machine " + levelDef.levelName + " has connected symbols. Please Disconnect them and push the level definition :)" );
			// A symbols atlas attached to a non-download level is used directly instead of loading
			// a copy.
			symbolsReplacementAtlas = levelDef.symbolsAtlas.gameObject;
		}
		
		else
		{
			symbolsReplacementAtlas = LoadAsset(returnString, returnString + repl, downloadOnly);
		}

		if(!symbolsReplacementAtlas)
		{
			Debug.LogError("Could not load atlas " + returnString + "_symbols");
		}
		else
		{
			UIAtlas loadedAtlas = symbolsReplacementAtlas.GetComponent(typeof(UIAtlas)) as UIAtlas;
			if( downloadOnly )
			{
				// Downloaded atlases have their material shader replaced with the one loaded from
				// Resources.
				Shader unlitTransparentColored = Resources.Load( "Shaders/Unlit - Transparent Colored", typeof( Shader ) ) as Shader;
				
				//set shader
				if( unlitTransparentColored && loadedAtlas != null && loadedAtlas.spriteMaterial != null)
				{
					loadedAtlas.spriteMaterial.shader = unlitTransparentColored;
				}
			}
			
			// Assigned before validation, so the reference atlas may point at a null or
			// textureless atlas when false is returned.
			symbolsReferenceAtlas.replacement = loadedAtlas;

			if(null == loadedAtlas || null == loadedAtlas.texture)
			{
				// The popup appears only on devices passing CompanyDevice; every device gets the
				// log entry and the false result.
				if(AllowedDevices.CompanyDevice())
				{
					if(null == loadedAtlas)
					{
						ErrorPopup.ShowErrorPopup("'" + LevelManager.CurrentLevel.levelName + "' atlas is null", GetAtlasErrorMessage(LevelManager.CurrentLevel), false, true);	
					}
					else if (null == loadedAtlas.texture)
					{
						ErrorPopup.ShowErrorPopup("'" + LevelManager.CurrentLevel.levelName + "' atlas texture is null", GetTextureErrorMessage(LevelManager.CurrentLevel), false, true);	
					}
					
				}
				Debug.LogError("'" + LevelManager.CurrentLevel.levelName + "' atlas or texture is null!");
				return false;
			}
			else if(loadedAtlas.texture.width != loadedAtlas.texture.height)
			{
				// A non-square atlas is only logged; loading still succeeds.
				Debug.Log("Warning, " + returnString + " atlas (" + loadedAtlas.texture.width + "x" + loadedAtlas.texture.height + ") is not square! Please make it square to ensure it can be compressed on iOS");
			}
		}
		return true;
	}
	
	/// <summary>
	///  Clears the replacement atlases so that we don't have crashes when we exit.
	/// </summary>
	public void ClearReplacementAtlases()
	{
		// Only clears when a replacement was loaded; the material is cleared along with the
		// replacement.
		if( symbolsReplacementAtlas != null )
		{
			symbolsReferenceAtlas.replacement = null;
			symbolsReferenceAtlas.spriteMaterial = null;
		}
	}
	
	
	/// <summary>
	/// This is the generic loading of atlases.
	/// </summary>
	GameObject LoadAsset(string bundleName, string assetName, bool downloadOnly, bool errorOnNull = true)
	{
		GameObject returnObject = null;

		if (downloadOnly)
		{
			// In the editor, download-only atlases load straight from project art folders, the
			// per-game folder first and then the Umbrella folder, with no bundle needed.
			if (Application.isEditor)
			{
				returnObject = Resources.LoadAssetAtPath("Assets/Game/Art/Machines/MachineAtlases/" + SlotsApp.game.ToString() + "/" + assetName + ".prefab", typeof(GameObject)) as GameObject;
				if(returnObject == null)
				{
					returnObject = Resources.LoadAssetAtPath("Assets/Game/Art/Machines/Umbrella/" + assetName + ".prefab", typeof(GameObject)) as GameObject;
				}
				return returnObject;
			}

			
			AssetBundle assetBundle = LoadRemoteAsset.Instance.GetBundle(bundleName);
			if (assetBundle == null)
			{
				if(errorOnNull)
				{
					Debug.LogError("Loading " + assetName + " stopped because the assetBundle " + bundleName + " was not found.");
				}
				// A missing bundle returns null, logging only when errorOnNull is set.
				return null;
			}
			return assetBundle.Load(assetName, typeof(GameObject)) as GameObject;
		}
		else
		{
			returnObject = SlotsResources.Load<GameObject>(assetName, ".prefab", true);
		}
		return returnObject;
	}
	
	public UnityEngine.Texture LoadTextureFromBundle(string bundleName, string textureName, bool isDownloadable)
	{
		//Resource loading path.
		string resourceLoadPath = "atlas/" + SlotsApp.game.ToString() + "/" + textureName;
		
		//If the texture is on local resource folder, try to load it as normal.
		UnityEngine.Texture texture = UnityEngine.Resources.Load(resourceLoadPath) as UnityEngine.Texture;
		
		//Only load from the bundle if the resource loading failed, and the atlas is downloadable.
		if(texture != null)
		{
			return texture;
		}
		else if(null == texture && isDownloadable)
		{
			//Some of the textures have path in the path.
			//We need to parse this part, as only the last part is actually the file name.
			string[] tempArray = textureName.Split('/');
			// A texture name containing '/' is cut to its last segment, e.g. "a/b/c" becomes "c".
			if(tempArray.Length > 1)
			{
				textureName = tempArray[tempArray.Length - 1];
			}
			
			//If the game is running from the Editor, load from the Editor resource folder.
			if (Application.isEditor)
			{
				//First try the for the editor PNG.
				resourceLoadPath = "Assets/Game/Art/Machines/MachineAtlases/" + SlotsApp.game.ToString() + "/" + textureName;
				texture = Resources.LoadAssetAtPath(resourceLoadPath + ".png", typeof(UnityEngine.Texture)) as UnityEngine.Texture;
				
				//If the PNG doesn't work then try for a PSD.
				if(texture == null)
				{
					texture = Resources.LoadAssetAtPath(resourceLoadPath + ".psd", typeof(UnityEngine.Texture)) as UnityEngine.Texture;
				}
				
				
				//If the texture couldn't be found in the MachineAtlas Folder (e.g. cafe's darlene_win)
				if(texture == null)
				{
					resourceLoadPath = "Assets/Game/Art/Machines/Umbrella/" + textureName;
					texture = Resources.LoadAssetAtPath(resourceLoadPath + ".png", typeof(UnityEngine.Texture)) as UnityEngine.Texture;
					
					if(texture == null)
					{
						texture = Resources.LoadAssetAtPath(resourceLoadPath + ".psd", typeof(UnityEngine.Texture)) as UnityEngine.Texture;
					}
				}
				
				if(texture == null)
				{
					Debug.LogError("Texture not in downloads??? " + resourceLoadPath);
				}
				else
				{
					return texture;
				}
			}
			else
			{
				AssetBundle assetBundle = LoadRemoteAsset.Instance.GetBundle(bundleName);
				
				//Error out if the Bundle was not found.
				if (assetBundle == null)
				{
					Debug.Log("LoadTextureFromBundle " + bundleName + " stopped because asset bundle is null.");
				}
				else
				{
					//If the asset bundle loads correctly return with the new texture.
					UnityEngine.Texture bundledTexture = assetBundle.Load(textureName, typeof(UnityEngine.Texture)) as UnityEngine.Texture;
					if(bundledTexture != null)
					{
						return bundledTexture;
					}
				}
			}
		}
		
		// Reached when every lookup failed, returning null.
		return texture;
	}
	
	private string GetAtlasErrorMessage(LevelDefinition machine)
	{
		string messageToDisplay = string.Empty;		
		
		if(machine.downloadOnly)
		{
			// For downloaded machines the popup adds bundle meta info, with a placeholder when it
			// is missing.
			string meta = LoadRemoteAsset.Instance.GetMetaInfo(machine.levelName);
			if(string.IsNullOrEmpty(meta))
			{
				meta = "No DLC Info in package";
			}
			messageToDisplay += "[ffcc00]Downloadable Atlas is null.[-]\n* Check the device log for serialization layout error\n* Check if the information below is correct.\n[ffcc00]DLC_Info:[-]\n" + meta;
		}
		else
		{
			messageToDisplay += "The atlas is null! This is a local (not download machine) - check that the LevelDefinition has a valid symbols atlas plugged in. Try using 'Find & Connect Assets' if its not connected properly.";
		}
	
		return messageToDisplay;
	}
	
	private string GetTextureErrorMessage(LevelDefinition machine)
	{
		string message = "[ffcc00]Texture or material in atlas is null.[-]\n";
		
		if(machine.downloadOnly)
		{
			string meta = LoadRemoteAsset.Instance.GetMetaInfo(machine.levelName);
			if(string.IsNullOrEmpty(meta))
			{
				meta = "No DLC Info in package";
			}
			message += "Check the material & textures connections are correct.\nCheck if the information below is correct.\n[ffcc00]DLC_Info:[-]\n" + meta;
		}
		else
		{
			message += "Check the material & textures connections in '" + machine.levelName + "_symbols atlas.\n";
		}
		
		return message;
	}
}
