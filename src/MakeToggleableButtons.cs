/*
 * Fills a CollapsableSection with a Refresh button plus one button per ToggleableComponent found
 * in the scene. Clicking one of those buttons flips the active state of that component's
 * GameObject. Each enable and each Refresh click clears the section, waits for the end of the
 * frame, then rebuilds it. Buttons and components are matched by position, because
 * componentObjects[i] is built for components[i].
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CollapsableSection))]
public class MakeToggleableButtons : MonoBehaviour
{
	CollapsableSection collapsableSection;

	GameObject buttonPrefab;

	Object[] components;	
	
	NiceButton[] componentObjects; // buttons that correspond to each component. 
	
	void OnEnable()
	{
		collapsableSection = GetComponent<CollapsableSection>();
		buttonPrefab = Resources.Load<GameObject>("prefabs/Generic Button");
		if (buttonPrefab == null)
		{
			Debug.LogError("Couldn't find prefabs/Generic Button.");
		}

		RepaintPanel();
	}

	void RepaintPanel()
	{
		StartCoroutine(Refresh());

	}

	IEnumerator Refresh()
	{
		Cleanup();

		yield return new WaitForEndOfFrame();


		MakeButton("Refresh!", OnRepaintClicked, new Color(1, 0.9f, 0.8f, 1));		
		
		//Get all objects of our script type, ToggleableComponent
		components = FindObjectsOfType(typeof(ToggleableComponent));
		componentObjects = new NiceButton[components.Length];

		int counter = 0;
		
		//iterate through all of them
		foreach (Object comp in components)
		{
			ToggleableComponent toggComponent = comp as ToggleableComponent;
			
			string objectName = toggComponent.gameObject.name;
			
			//make a button with the object id, add the right callback and set custom properties.
			NiceButton newButton = MakeButton(objectName,
											  OnToggleableClicked,
											  new Color(0.6f, 0.6f, 1f, 1));
			
			componentObjects[counter] = newButton;
			counter ++;
		}
		
		collapsableSection.contentsTable.Reposition();
	}
	

	void Cleanup()
	{
		collapsableSection.ClearContent();
	}

	NiceButton MakeButton(string objectName, UIEventListener.VoidDelegate callback, Color color)
	{
		GameObject button = collapsableSection.AddChildToContents(buttonPrefab);
		NiceButton btn = button.GetComponent<NiceButton>();
		btn.SetColor(color);
		btn.name = objectName;
		// Both the name and the label equal the object's name, so objects with the same name give
		// identical-looking buttons; clicks are still told apart by the NiceButton reference.
		btn.label.text = objectName;
		
		UIEventListener.Get(btn.gameObject).onClick += callback;
		
		return btn;	
	}


	void OnRepaintClicked(GameObject go)
	{
		RepaintPanel();
	}

	void OnToggleableClicked(GameObject go)
	{
		//find the button that was clicked in the array
		NiceButton btn = go.GetComponent<NiceButton>();
		
		// If no button matches, index stays 0 and the first component is toggled.
		int index = 0;
		for (int i = 0; i < componentObjects.Length; i++)
		{
			if (componentObjects[i] == btn)
			{
				index = i;
				break;
			}
		}

		ToggleableComponent toggComponent = components[index] as ToggleableComponent;
		if(toggComponent == null)
			return;

		GameObject obj = toggComponent.gameObject;

		if(obj == null)
			return;

		//flip the active state;
		bool isActive = obj.activeSelf;
		NGUITools.SetActiveSelf(obj, !isActive);
	}
}
