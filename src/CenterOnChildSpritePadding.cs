/*
 * Inserts an "offset" child between this transform and its children. It then moves this transform
 * and that child in opposite directions on y, using a center-pivot sprite's pivot offset and
 * scale.
 */
using UnityEngine;

public class CenterOnChildSpritePadding : MonoBehaviour
{
	
	public bool initialized;
	Transform offset;
	
	[Header("Sprite (Child of Child Transform)")]
	public UISprite sprite;
	
	public bool centerVertical = true;
	public bool centerHorizontal = true;
	
	void Start() {
		Reposition();
	}

	public void MakeOffset()
	{
		initialized = true;

		GameObject go = new GameObject("offset");
		offset = go.transform;
		offset.parent = transform;
		offset.localScale = new Vector3(1, 1, 1);
		offset.localPosition = new Vector3(0, 0, 0);

		for (int i=0; i < transform.childCount; i++)
		{
			Transform child = transform.GetChild(i);
			if (offset == child)
			{
				continue;
			}
			child.parent = offset;
			// Reparenting removes the child from this transform and shifts later children down one
			// index, so i steps back. The new offset is the last child and is skipped.
			i--;
		}
	}
	
	public void Reposition() {

		if (!initialized)
		{
			MakeOffset();
		}

		// Any other pivot logs an error and leaves the positions unchanged, although the offset
		// child already exists by this point.
		if(sprite.pivot != UIWidget.Pivot.Center) {
			Debug.LogError("Sorry, only sprites with  Center pivot are supported", sprite.gameObject);
			return;
		}
		
		
		Vector3 newupper = transform.localPosition;
		
		float yup = 0;
		if (centerVertical)
		{
			// For example, pivotOffset.y 0.25 with localScale.y 40 gives yup = -10 + 20 = 10.
			yup = -sprite.pivotOffset.y * sprite.cachedTransform.localScale.y + sprite.cachedTransform.localScale.y / 2;
			newupper = new Vector3(newupper.x, yup, newupper.z);
		}
		
		// Without vertical centering yup stays 0, so this transform's y becomes 0 and the offset
		// takes the old y, which leaves the children where they were.
		Vector3 newunder = new Vector3(newupper.x, -yup, newupper.z);

		// In the example the offset sits 10 up and this transform 10 down, so the two shifts
		// cancel for the children.
		offset.localPosition = new Vector3(0, newupper.y, 0);
		transform.localPosition = newunder;
	}
}
