/*
 * Points a shared reference atlas at a per-event-type atlas loaded from Resources, so every sprite
 * that uses the reference redraws with that event's art.
 */
using UnityEngine;

public class EventsAtlasLoader : MonoSingleton<EventsAtlasLoader> 
{
	public UIAtlas referenceAtlas;
	
	string filePath = string.Empty;

	public void ChangeAtlas(GameEvent.Type gameType)
	{
		if(referenceAtlas == null)
		{
			Debug.LogError("EventsAtlasLoader. ReferenceAtlas is null");
			return;
		}

		filePath = "prefabs/SharedEventsAtlases/Event_" + gameType.ToString() + "_Atlas";
		referenceAtlas.replacement = Resources.Load<UIAtlas>(filePath);
		referenceAtlas.MarkAsDirty();
	}
}
