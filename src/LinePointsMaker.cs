/*
 * Adds named child points under this object at given x, y positions, on this object's z plane.
 */
using UnityEngine;

public class LinePointsMaker : MonoBehaviour
{
	public void CreateLinePoint( int reel, int row, Vector3 position )
	{
		GameObject linePoint = NGUITools.AddChild( gameObject );
		// The reel is made one-based and the row is appended as given, so reel 0, row 2 gives
		// "point12".
		linePoint.name = "point" + ( reel + 1 ) + row;

		Vector3 linePointPosition = new Vector3( position.x, position.y, transform.position.z );
		linePoint.transform.position = linePointPosition;
	}
}
