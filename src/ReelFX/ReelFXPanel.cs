using UnityEngine;

namespace ReelFX
{
	// Panels that host the ReelFX

	[RequireComponent (typeof (UIPanel))]
	public class ReelFXPanel : MonoBehaviour
	{
		private UIPanel panel;
		private bool reelsCamera = true;

		// layer the ReelFXPanel is on
		private ReelFXType.PanelLayers panelType = ReelFXType.PanelLayers.ReelsBackground;

		// Use this for initialization
		private void Start ()
		{
			panel = GetComponent<UIPanel>();
		}

		// Set the "layer" this panel is on
		public void SetPanelType(ReelFXType.PanelLayers panelLayerType)
		{
			panelType = panelLayerType;
		}

		// Create all ReelFX instances for this layer
		public T[] AddReelFX<T>(ReelFXType prefab) where T : ReelFXType
		{
			// Determine spawn amount
			// One instance per reel for PerReelMulti, otherwise a single instance
			int instanceNum = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels;

			if(prefab.instanceOptions != ReelFXType.InstanceOptions.PerReelMulti)
				instanceNum = 1;
			
			// Create instances
			T[] fx = new T[instanceNum];
			
			for(var i = 0; i < instanceNum; i++)
			{
				GameObject reelFXObj = NGUITools.AddChild(this.gameObject, prefab.gameObject);
				reelFXObj.name = prefab.name + " " + i;

				// Assumes the prefab carries a component of type T; if it does not, the null
				// result is used below without a check.
				ReelFXType newFXObject = reelFXObj.GetComponent<T>();

				// Add components
				if(panelType == ReelFXType.PanelLayers.MainGameUI && newFXObject.scaleToReelDifference)
				{
					reelFXObj.AddComponent<ScaleToReelDifference>();

				}
					
				// Per-reel instances are numbered by reel here; SetReel sets this again when
				// played.
				newFXObject.reelNumber = i;

				newFXObject.transform.parent = transform;

				// Start at panel position, it will get moved by positionToReelDiference component
				Vector3 spawnLocation = new Vector3();
				switch(prefab.instanceOptions)
				{
					case ReelFXType.InstanceOptions.GlobalSingle:
						
						if(panelType == ReelFXType.PanelLayers.MainGameUI && newFXObject.positionToReelDifference)
						{
							reelFXObj.AddComponent<PositionToReelDifference>();
		
							Debug.LogWarning("Attempting to Add ReelFXPanel into MainGameUI - " 
							            + "InstanceOptions.GlobalSingle does not support ReelFXType.PanelLayers.MainGameUI panel creation. "
							            + "Panel may not perform visually correct" );
							// REASONING - InstanceOptions.GlobalSingle creates one (1) instanced of ReelFXType in the MainGameUI panel
							// If we're creating a new MainGameUI panel, and have multiple of the type, the ReelFX will be realigned by PositionToReelDiference
						}
						// Only GlobalSingle instances are placed at the panel; the others keep the
						// origin until SetReel moves them to their reel.
						spawnLocation = transform.position;
						break;
					default:
						//InstanceOptions perReelSolo, perReelMulti
						//just create the instance, it will be moved when played for the perReel reelNumber
						break;
						
				}
				newFXObject.transform.position = spawnLocation;

				// Pits machines do not place ReelFX by the reels camera
				if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Pits)
				{
					// Once set false for Pits machines, the panel flag stays false for all later
					// instances and calls.
					this.reelsCamera = false;
				}

				newFXObject.reelsCamera = this.reelsCamera;

				// If necessary, set layer to Game layers so they render on top of table
				if (reelFXObj.layer != gameObject.layer)
				{
					// Effects take the panel's layer so the camera that renders the panel also
					// renders them.
					NGUITools.SetLayer(reelFXObj, gameObject.layer);
				}

				// Start as inactive
				NGUITools.SetActive (reelFXObj, false);
				fx[i] = newFXObject as T;
			}
			return fx;
		}
	

		// Gets the Panel that manages this ReelFX layer
		public UIPanel GetPanel()
		{
			return panel;
		}

		public void SetReelsCamera(bool state)
		{
			this.reelsCamera = state;
		}
	}

}
