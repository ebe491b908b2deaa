/*
 * When a scene starts, moves the single object carrying a set tag under this object and gives it a
 * set local position and rotation. A static list records tags already moved during the session.
 * With onlyBeckonOnce set, a tag in that list is skipped, so an object that persists across scenes
 * is not taken again.
 */
using UnityEngine;
using System.Collections.Generic;

public class Beacon : MonoBehaviour
{
	[SerializeField]
	private string ObjectTag;

	[Tooltip("The beacon will only beckon this tag once per session, useful if you doing something with persistant beacons.")]
	public bool onlyBeckonOnce = false;

	[SerializeField]
	private Vector3 childPosition = Vector3.zero;

	[SerializeField]
	private Quaternion childRotation = Quaternion.identity;
	/// <summary>
	/// This list is static, so it outlives scene loads. Every successful reparent adds its tag,
	/// whatever onlyBeckonOnce is set to, and a tag may be added more than once.
	/// </summary>
	private static List<string> tagsTheBeaconHasBeckoned = new List<string>();

	// Use this for initialization
	void Start ()
	{
		if (onlyBeckonOnce && tagsTheBeaconHasBeckoned.Contains(ObjectTag))
		{
			return;
		}

		GameObject[] objectsWithThisTag = GameObject.FindGameObjectsWithTag(ObjectTag);

		// If more than one object has the tag, nothing is reparented, because there is no way to
		// tell which one to take.
		if (objectsWithThisTag != null && objectsWithThisTag.Length > 1)
		{
			Debug.LogError("More than one object has " + ObjectTag + " cannot reparent");
			return;
		}
		if (objectsWithThisTag == null || objectsWithThisTag.Length == 0)
		{
			Debug.LogError("Could not find object type of " + ObjectTag);
		}
		else
		{
			Transform tempTaggedObj = objectsWithThisTag[0].transform;
			
			tempTaggedObj.parent = gameObject.transform;
			tempTaggedObj.localPosition = childPosition;
			tempTaggedObj.localRotation = childRotation;
			tagsTheBeaconHasBeckoned.Add(ObjectTag);
		}
	}
}
