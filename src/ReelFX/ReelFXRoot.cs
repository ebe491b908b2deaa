using System;
using System.Collections.Generic;
using UnityEngine;


namespace ReelFX
{


	/// <summary>
	/// Loads ReelFX prefabs from Resources and gives each one instances on a layer panel. Effects
	/// are then played or stopped by type and reel number.
	/// </summary>
	public class ReelFXRoot : MonoBehaviour 
	{
		
		/* Panels that manage the layering, depth, etc of the ReelFX
		 * ReelsForeground - On top of symbols/ligns; directly above symbols
		 * 						(good for Anticipation symbol glow/trail
		 * ReelsBackground - Continues down to bottom; reel trail?
		 */
		[SerializeField]
		private ReelFXPanel foregroundOnTop;
		[SerializeField]
		private ReelFXPanel foregroundMiddle;
		[SerializeField]
		private ReelFXPanel background;
		private ReelFXPanel _mainGameUI;

		/// <summary>
		/// Created lazily, so the main game UI panel only exists when some effect asks for the
		/// MainGameUI layer.
		/// </summary>
		private ReelFXPanel mainGameUI 
		{
			get 
			{
				if(_mainGameUI == null)
				{
					_mainGameUI = CreateMainGameUIPanel();
				}
				return _mainGameUI;
			}
		}
		
		// If ReelFXType not in Resource/prefab/ReelFX, include it here
		// List of ReelFXTypes that are initially created (before gameplay; Start())
		// ReelFXType __ instantiates a ReelFX of that type.
		//Example: ReelFXType_Anticipation moves/controls the ReelFX_Anticipation prefab
		[NonSerialized]
		public List<LoadedReelFX> loadedReelFX = new List<LoadedReelFX>();
		private List<ReelFXPanel> panels = new List<ReelFXPanel>();
		/// <summary>
		/// Set once Start has created the instances; LoadOnDemand refuses to add more after this.
		/// </summary>
		private bool created;
	
		[Serializable]
		public class LoadedReelFX
		{
			public ReelFXType reelFXPrefab;
			public System.Type type;
			public ReelFXType.InstanceOptions instanceOption;
			public ReelFXType[] instances;
		}
		
		/* Start:
		 * Loads Prefabs/ReelFX folder, and instantiates all reelFX found.
		 * Waiting to load for on demand use could help with performance.
		 */ 
		void Start()
		{		
			// Keep order - foregroundOnTop, foregroundMiddle, background
			panels.Add(foregroundOnTop);
			panels.Add(foregroundMiddle);
			panels.Add(background);
			LoadReelFXFromFolder();
			CreateReelFX();
		}
		
		/* CreateReelFX
		 * Call Panel AddReelFX function to create instance of ReelFXPrefab
		 * Separates ReelFX is parent ReelFXTypes based on type
		 * panel - for Panel hierarchy type identification
		 */
		private void CreateReelFX()
		{
			foreach(LoadedReelFX fx in loadedReelFX)
			{
				ReelFXPanel panel = null;
				switch(fx.reelFXPrefab.panel)
				{
				case ReelFXType.PanelLayers.ReelsForegroundOnTop:
					panel = foregroundOnTop;
					break;
				case ReelFXType.PanelLayers.ReelsForegroundMiddle:
					panel = foregroundMiddle;
					break;
				case ReelFXType.PanelLayers.ReelsBackground:
					panel = background;
					break;
				case ReelFXType.PanelLayers.MainGameUI:
					panel = mainGameUI;
					break;
				default:
					Debug.LogError(fx.reelFXPrefab.panel.ToString() + " panel type not implemented.");
					break;
				}
	
				// An unhandled layer leaves panel null, so this line would throw after the error
				// is logged.
				panel.SetPanelType(fx.reelFXPrefab.panel);
				fx.instances = panel.AddReelFX<ReelFXType>(fx.reelFXPrefab);
				fx.instanceOption = fx.reelFXPrefab.instanceOptions;
			}
			
			created = true;
		}
	
		/* LoadReelFXFromFolder:
		 * Loads the contents of the Prefab/ReelFX load folder
		 * Creates a list of references to each reelFX
		 * Does NOT instantiate any of the objects.
		 */ 
		private void LoadReelFXFromFolder()
		{
			string folderLocation = "prefabs/ReelFX";
			
			List<System.Type> types = new List<System.Type>();
			
			GameObject[] reelFXprefabs = Resources.LoadAll<GameObject>(folderLocation);
			
			for(int i = 0; i < reelFXprefabs.Length; i++)
			{
				LoadedReelFX newLoadedReelFX = new LoadedReelFX();
				newLoadedReelFX.reelFXPrefab = reelFXprefabs[i].GetComponent<ReelFXType>();		
				newLoadedReelFX.type = newLoadedReelFX.reelFXPrefab.GetType();
				
				// Only one prefab per ReelFXType class is kept, because lookups go by type; later
				// duplicates are skipped.
				if(!types.Contains(newLoadedReelFX.type))
				{
					loadedReelFX.Add(newLoadedReelFX);
					types.Add(newLoadedReelFX.type);
				}	
				else
				{
					Debug.LogError("Duplicate ReelFXType detected (" + newLoadedReelFX.type + "); Cannot load two of the same type. Make sure there is only one in the prefabs/ReelFX folder", reelFXprefabs[i]);
					continue;
				}
				
			}
		}
		
		/* LoadPrefabOnDemand:
		 * Allows user to load ReelFXType prefab at specific times, not just on create (Start)
		 * Warning - will not initialize in Start, so cannot call Awake/Start funtions of ReelFX
		 * Usage - Make sure prefab in folder: Prefabs/ReelFX-LoadOnDemand/
		 * 
		 * Example - to load the ReelFXTypeExamplePrefab, which instantiates/controls ExampleReelFX
		 * that is not loaded_
		 * in: ReelFXRoot LoadOnDemand("ReelFXTypeExamplePrefab");
		 * folder: Prefabs/ReelFX-LoadOnDemand/ReelFXTypeExamplePrefab
		 */ 
		public void LoadOnDemand(string assetName)
		{
			// Have you called Start already?
			if(created)
			{
				Debug.LogError("Cannot load deferred ReelFX, because its after Start! Try to do it on Awake.");
				return;
			}
				
			string folderLocation = "prefabs/ReelFX-LoadOnDemand/";
		
			GameObject reelFXPrefab = Resources.Load<GameObject>(folderLocation + assetName);
			
			if(reelFXPrefab)
			{
				LoadedReelFX loadFX = new LoadedReelFX();
				loadFX.reelFXPrefab = reelFXPrefab.GetComponent<ReelFXType>();		
				loadFX.type = loadFX.reelFXPrefab.GetType();
			
				loadedReelFX.Add(loadFX);
			}
			else
			{
				Debug.LogError("Could not load " + folderLocation + "/" + assetName);
			}
		}
		
		
		/* Play:
		 * Plays the ReelFX by its type
		 * Enables top level gameObject to run scripts, animations, emitters, etc
		 * T - Type of ReelFX to play
		 * reelNumber - instance of that reelFX to play
		 * use: reelFXRoot.Play<ReelFXType_Anticipation>(reelNumber);
		*/ 
		public void Play<T>(int reelNumber = 0) where T : ReelFXType
		{
			// A negative reel number means "no reel" here and plays nothing.
			if(reelNumber < 0)
				return;
			
			T reelFX = GetReelFX<T>(reelNumber);
			
			if(reelFX)
			{
				reelFX.SetReel(reelNumber);
				reelFX.Play();
			}
		}
		
		/* Play overload
		 * type argument instead of generic parameter
		 * Used when requesting a play from a static class (ways calc is in static class)
		 */
		public void Play(Type fxType, int reelNumber = 0)
		{
			if(reelNumber < 0)
				return;
			
			bool found = false;
			int loadedReelFXIndex = 0;
			for(loadedReelFXIndex = 0; loadedReelFXIndex < loadedReelFX.Count; loadedReelFXIndex++)
			{
				if(fxType == loadedReelFX[loadedReelFXIndex].type)
				{
					found = true;
					break;
				}
			}
			
			ReelFXType reelFX = null;
			if(found)
			{
				// Single-instance options always use instance 0, whatever reel is asked for; that
				// instance is then moved to the reel by SetReel.
				switch(loadedReelFX[loadedReelFXIndex].instanceOption)
				{
				case ReelFXType.InstanceOptions.PerReelSolo:
				case ReelFXType.InstanceOptions.GlobalSingle:
					reelFX = loadedReelFX[loadedReelFXIndex].instances[0];
					break;
				default:
					if(reelNumber < loadedReelFX[loadedReelFXIndex].instances.Length)
						reelFX = loadedReelFX[loadedReelFXIndex].instances[reelNumber];
					break;
				}
			} 
			
			if(reelFX)
			{
				reelFX.SetReel(reelNumber);
				reelFX.Play();
			}
		}
		
		/* StopAll:
		 * Sets top level ReelFX gameObject(s) to disabled of specific type
		 * T - Type of ReelFX to stop
		 */
		public void StopAll<T>(int reelNumber = -1) where T : ReelFXType
		{
			Stop<T>(-1);
		}
		
		/* Stop:
		 * Stops the ReelFX instance of a specific type for reelNumber (default all)
		 */
		public void Stop<T>(int reelNumber = -1) where T : ReelFXType
		{
			if(reelNumber > -1)
			{
				T reelFX = GetReelFX<T>(reelNumber);
				if(reelFX)
					reelFX.Stop();
			}
				
			else
			{
				// Walks the reel count rather than the instances, so a single-instance effect gets
				// Stop called once for each reel.
				for(int i = 0; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; i++)
				{
					T reelFX = GetReelFX<T>(i);
					if(reelFX)
					{
						reelFX.Stop();
					}
				}
			}

			
		}
		
		/* Stop overload
		 * type argument instead of generic parameter
		 * Used when requesting a stop from a static class (ways calc is in static class)
		 */
		public void Stop(Type fxType, int reelNumber = -1)
		{
			if(reelNumber > -1)
			{
				bool found = false;
				int loadedReelFXIndex = 0;
				for(loadedReelFXIndex = 0; loadedReelFXIndex < loadedReelFX.Count; loadedReelFXIndex++)
				{
					if(fxType == loadedReelFX[loadedReelFXIndex].type)
					{
						found = true;
						break;
					}
				}
				
				ReelFXType reelFX = null;
				if(found)
				{
					switch(loadedReelFX[loadedReelFXIndex].instanceOption)
					{
					case ReelFXType.InstanceOptions.PerReelSolo:
					case ReelFXType.InstanceOptions.GlobalSingle:
						reelFX = loadedReelFX[loadedReelFXIndex].instances[0];
						break;
					default:
						if(reelNumber < loadedReelFX[loadedReelFXIndex].instances.Length)
							reelFX = loadedReelFX[loadedReelFXIndex].instances[reelNumber];
						break;
					}
				} 
				
				if(reelFX)
				{
					reelFX.Stop();
				}
			}
			else
			{
				// Stops every instance of the type, whatever its instance option is.
				for(int i = 0; i < loadedReelFX.Count; i++)
				{
					if(fxType == loadedReelFX[i].type)
					{
						foreach(ReelFXType fx in loadedReelFX[i].instances)
						{
							fx.Stop();
						}
					}
				}
			}

		}
		
		/* GetReelFX:
		 * Gets the top level ReelFX of a specific type and reel number
		 */
		public T GetReelFX<T>(int reelNumber) where T : ReelFXType
		{
			for(int i = 0; i < loadedReelFX.Count; i++)
			{	
				// Matches the exact type only; a subclass of T loaded as its own type will not be
				// found through T.
				if(typeof(T) == loadedReelFX[i].type)
				{
					switch(loadedReelFX[i].instanceOption)
					{
					case ReelFXType.InstanceOptions.PerReelSolo:
					case ReelFXType.InstanceOptions.GlobalSingle:
						return loadedReelFX[i].instances[0] as T;
					default:
						if(reelNumber < loadedReelFX[i].instances.Length)
							return loadedReelFX[i].instances[reelNumber] as T;
						break;
					}
				}
			}
			// Also reached when the type is loaded but reelNumber is past the end of the
			// PerReelMulti instances.
			Debug.LogError("GetReelFX(" + reelNumber + ") Did not find ReelFX type " + typeof(T) + " (reel number: " + reelNumber + "). Are you sure there is one in Resources/Prefabs/ReelFX?");
			return null;
		}
		
		
		/* createMainGameUIPanel:
		 * Creates a panel as a child of the GameControlUI Camera
		 * Used for ReelFX prefabs that need to be located after reels are created
		 */ 
		private ReelFXPanel CreateMainGameUIPanel()
		{
			// Assumes a Camera on the GameControlUI object or one of its parents; the panel takes
			// that camera's layer so it renders there.
			Camera mainGameCamera = GameControlUI.Instance.gameObject.GetComponentInParent<Camera>();
			
			GameObject mainGameUIPanelGO = new GameObject("ReelFX-MainGameUI (Panel)");
			mainGameUIPanelGO.transform.parent = mainGameCamera.transform;
			mainGameUIPanelGO.layer = mainGameCamera.gameObject.layer;
			
			// Setting the local scale to 1,1,1 to keep it consistent withe other panels that are not parented to UIRoots
			mainGameUIPanelGO.transform.localScale = Vector3.one;
			
			// Add real FXPanel script
			ReelFXPanel mainGameUIPanel  = mainGameUIPanelGO.AddComponent<ReelFXPanel>();
			
			// Add UIPanel component, as components are added in Panel's Awake()
			UIPanel panel = mainGameUIPanelGO.transform.GetOrAddComponent<UIPanel>();	
			
			// Add support for fading effects if existing - certain games/elements turn the collider off (Bow Pitch trail, Anticipation)
			// object must have a background collider to support this; does nothing if inactive
			SetAlphaOnFullScreen alpha = mainGameUIPanelGO.AddComponent<SetAlphaOnFullScreen>();

			// Effects on this panel are positioned in game space, not against the reels camera.
			mainGameUIPanel.SetReelsCamera(false);
			// Keep references to panels
			panels.Add(mainGameUIPanel);
			return mainGameUIPanel;
		}

	}
}
