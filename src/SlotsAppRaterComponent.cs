/*
 * App-rating component whose prompt configuration comes from the knobs held in app storage.
 */
using UnityEngine;
using pririto.storage;
using Ram.Helper;
																																																								
public class SlotsAppRaterComponent : AppRaterComponent
{																																								
	public SlotsAppRaterComponent (string gameName, string gameObjectName) : base(gameName,gameObjectName)
	{
		componentName = "SlotsAppRaterComponent";
	}
	
	public override JsonDictionary UpdatePromptConfig {
		get {
			// Storage is read again on every access, so settings that change later are picked up
			// without rebuilding the component.
			return App.Storage.getKnobs().getUpdatePromptConfiguration();
		}
	}
}
