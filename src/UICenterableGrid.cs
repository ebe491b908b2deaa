using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This script automatically keeps the grid arranged by repositioning its children.
/// Similar to UIGrid, except it is capable of centering most files vs. left-aligning, and each row is centered.
/// Make sure to have UICenterableTable as a child of your container item and 
/// use a combination of 'cell size = 1' and scaling to expand and/or shrink and  children spacing as needed.
/// Non-sequential child objects aren't re-arranged, however, but also don't affect placement
/// of the other labels.
/// </summary>

[ExecuteInEditMode]
public class UICenterableGrid : MonoBehaviour
{
	public int maxPerLine = 0;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool hideInactive = true;
	public bool repositionNow = false;
	List<GameObject> children = new List<GameObject>();
	bool mStarted = false;
	int startingPoint = 0;
	int yPos=0;
	
	/// <summary>
	/// Start the table arrangement.
	/// </summary>
	
	void Start ()
	{
		mStarted = true;
		Reposition();
	}
	
	void Update ()
	{
		if (repositionNow){
			repositionNow = false;
			Reposition();
		}
	}
	
	public void Reposition(){
		GrabObjects();
		// Before Start, the request is deferred to Update through repositionNow.
		if (!mStarted) {
			repositionNow = true;
			return;
		}
		startingPoint=0;
		yPos=0;
		if(maxPerLine > 0){
			// At most one row per child; the loop stops once startingPoint has passed the last
			// child.
			for( int i = 0; i < children.Count; i++){ // in case of a rounding error in the loop below
				if(startingPoint >= children.Count){ // for expanded support
					break;
				}
				Create (maxPerLine, yPos);
			}
		} else {
			Create (children.Count,0);
		}
	}
	
	private void Create(int count, int y){
		int localtracker = 1;
		int x = 0;
		
		// 0'th object ALWAYS goes in the center
		if(maxPerLine == 0){
			// Even count: children alternate right and left at odd half-cells, so for 4 children x
			// is +0.5, -0.5, +1.5, -1.5 cells, and no child sits at the centre.
			if(count%2==0){ // even
				x = 1;
				for(int i = 0; i < count; i++){
					Transform myTrans = children[i].transform;
					localtracker = i % 2 == 0 ? 1 : -1;
					float zPos = myTrans.localPosition.z;
					myTrans.localPosition = new Vector3(cellWidth / 2 * x * (localtracker), -cellHeight * y * (localtracker), zPos);
					if(localtracker == -1){
						x += 2;
					}
				}
			} else { // odd
				// Odd count: child 0 is at the centre, then pairs alternate at +1, -1, +2, -2
				// cells.
				for(int i = 0; i < count; i++){
					Transform myTrans = children[i].transform;
					localtracker = i % 2 == 0 ? 1 : -1;
					float zPos = myTrans.localPosition.z;
					myTrans.localPosition = new Vector3(cellWidth * x * (localtracker), -cellHeight * y * (localtracker), zPos);
					if(i %2 == 0){
						x++;
					}
				}
			}
		}else { // when max number is specified
			for(int i = 0; i < count; i++){
				if(startingPoint >= children.Count){ // for expanded support
					return;
				}
				Transform myTrans = children[startingPoint].transform;
				float zPos = myTrans.localPosition.z;
				localtracker = i % 2 == 0 ? 1 : -1;
				myTrans.localPosition = new Vector3(cellWidth * x * (localtracker), -cellHeight * y, zPos);
				if(i %2 == 0){
					x++;
				}
				startingPoint++;
			}
			yPos++;
		} 
	}
	
	void GrabObjects() {
		children.Clear();
		if (transform.childCount > 0)  {
			for (int i = 0; i < transform.childCount; i++){
				Transform T = transform.GetChild(i);
				
				if (hideInactive){
					if (T.gameObject.activeSelf){
						children.Add(T.gameObject);
					} else {
						continue;
					}
				} else {
					children.Add(transform.GetChild(i).gameObject);
				} 
			}
		}
	}
}
