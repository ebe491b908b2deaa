/*
 * Draws a Vectrosity line along map nodes and animates its end toward the player's current level
 * node. MakeMovingLine finds that node's index. Index 0 only places the character, a non-moving
 * call draws a static line to the node, and a moving call starts a coroutine that draws up to the
 * previous node and then lets Update slide the last point onward. Each arrival punches the node
 * and either grows the line by one point or, at the player level or map end, sends
 * DisplayClaimAndLevel upward. LateUpdate redraws while isReady, and OnDisable destroys the line
 * object.
 */
using UnityEngine;
using System.Collections;
using Vectrosity;

public class ProgressiveLine : MonoBehaviour {

	public LineMaker lineMakerObject;
	public VectorLine myLine;
	public Color color = Color.green;
	public float thickness = 2f;
	public Material lineMaterial;
	public bool isTiledTexture;
	public float travelSpeed = 2f;
	public float textureScale = 1f;
	public int guiLayer = 16;
	public float fadeDuration = 2f;
	LineType lineType;
	public Joins joins;
	
	private int screenHeight;
	private int screenWidth;
	float mWidth;
	float mThickness;
	/// <summary>
	/// Points of the line being animated; the last entry is the moving end, and the rest are fixed
	/// node positions.
	/// </summary>
	private Vector3[] changePositions  = new Vector3[2];
	public bool useEndPoint;
	/// <summary>
	/// World positions of the node transforms, the targets the moving end travels toward by index.
	/// </summary>
	private Vector3[] progressPoints;

	private bool canMove;
	bool isReady;

	#region Startup and Initialization
	void OnDisable() 
	{
		// Destroys the drawn line's object and stops animation, so Update and LateUpdate do
		// nothing until a new line is made.
		if(myLine != null)
			Destroy(myLine.vectorObject.gameObject);

		myLine = null;
		canMove = false;
		isReady = false;
	}

	public void MakeCompleteLine(float delay = 2f)
	{
		StartCoroutine(yieldMakeCompleteLine(delay));
	}

	private IEnumerator yieldMakeCompleteLine(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		// Assign all progressPoints to transform positions
		progressPoints = new Vector3[lineMakerObject.points.Length];
		for (int i = 0; i < lineMakerObject.points.Length; i++)
		{
			progressPoints[i] = lineMakerObject.points[i].position;
		}
		
		MakeLine(progressPoints);
		// A complete line is static: isReady stays false, so Update and LateUpdate leave it alone.
		isReady = false;
	}
	
	public void MakeMovingLine(bool move = true)
	{
		int indexNo = GetLastProgressPositionsIndex();
		
		// Index 0 has no previous node to draw from, so only the character placement and
		// completion message run.
		if(indexNo == 0)
		{
			ResetStoryAdventure(indexNo, move);
			return;
		}
		
		if(!move)
		{
			ResetStoryAdventure(indexNo, move);
			// Static line through nodes 0 to indexNo inclusive; for indexNo 3 that is four points.
			progressPoints = new Vector3[indexNo+1];
			for (int i = 0; i < progressPoints.Length; i++)
			{
				progressPoints[i] = lineMakerObject.points[i].position;
			}
			MakeLine(progressPoints);
		}
		else
		{
			StartCoroutine(yieldMakeMovingLine(indexNo, 2f));
		}
	}

	private IEnumerator yieldMakeMovingLine(int nodeIndex, float delay)
	{
		yield return new WaitForSeconds(0.1f);	// for some reason, the node list hasn't been updated yet, so wait
		
		// Assign all progressPoints to NGUI node positions
		progressPoints = new Vector3[lineMakerObject.points.Length];
		for (int i = 0; i < lineMakerObject.points.Length; i++)
		{
			progressPoints[i] = lineMakerObject.points[i].position;
		}
		
		// For node 3 this gives points 0,1,2,2: the last segment has zero length until MoveTo
		// stretches it.
		PrepareLine(nodeIndex);
		
		MakeLine(changePositions);

		// The character starts at the previous node, where the moving end sits.
		MapManager.UpdateCharacterPosition(changePositions[changePositions.Length-1]);

		
		yield return new WaitForSeconds(delay);
		
		Redraw();

		// Movement is enabled only when the stored level position and the moving end differ in
		// magnitude; Redraw set it true just before, so this decides it.
		if(MapManager.levelPosition.magnitude != changePositions[changePositions.Length-1].magnitude){
			canMove = true;	// enable movement for last transform node
		}else{
			canMove = false;
		}
		isReady = true;
	}
	#endregion

	#region Move Nodes
	void Update() 
	{
		if(isReady)
			MoveTo();
	}
	
	void LateUpdate()
	{
		// Redrawn each frame so the line follows the moving end point.
		if(myLine!= null && isReady)
			myLine.Draw3D();
	}
	
	void MoveTo()
	{
		if(canMove)
		{
			// The end moves travelSpeed units per second toward the node with the same index in
			// progressPoints.
			changePositions[changePositions.Length-1] = Vector3.MoveTowards(changePositions[changePositions.Length-1], progressPoints[changePositions.Length-1], Time.deltaTime * travelSpeed);
			MapManager.UpdateCharacterPosition(changePositions[changePositions.Length-1]);
			// MoveTowards returns the target exactly once it is within one step, so this equality
			// marks arrival.
			if(changePositions[changePositions.Length-1].sqrMagnitude == (progressPoints[changePositions.Length-1].sqrMagnitude))
			{
				UIMapNode mapNode = lineMakerObject.points[changePositions.Length-1].GetComponent<UIMapNode>();
				if(mapNode != null)
				{
					mapNode.PunchScale();
					
					if(mapNode.NodeNumber == MapManager.playerLevel)
					{
						mapNode.SetState(UIMapNode.NodeState.CURRENT);
						mapNode.PlayParticles();
					}
				}
			        
				// Stopped before LoadNextPosition, which turns movement back on through Redraw
				// only when the line grows.
				canMove = false;
			        
				LoadNextPosition();
			}
		
		}
	}
	#endregion
	
	#region Make Line
	/// <summary>
	/// Starts at top node and moves the primary indicator to end node
	/// </summary>
	public void ResetStoryAdventure(int nodeIndex, bool move = true)
	{
		// The character jumps straight to the node; completion fires only when this node is the
		// player's level, showing level-up when move is true and the quit option otherwise.
		UIMapNode mapNode = lineMakerObject.points[nodeIndex].GetComponent<UIMapNode>();

		MapManager.UpdateCharacterPosition(lineMakerObject.points[nodeIndex].position);

		if(mapNode != null)
		{
			mapNode.PunchScale();
			
			if(mapNode.NodeNumber == MapManager.playerLevel)
			{
				mapNode.SetState(UIMapNode.NodeState.CURRENT);
				mapNode.PlayParticles();
		
				Debug.Log("Starting new story (" + mapNode.NodeNumber + ")");
				StartCoroutine(OnProgressiveLineComplete(1f, move));
			}
		}
	}
	
	/// <summary>
	/// Returns the last progress positions index. This is the picket we want to stop at
	/// </summary>
	/// <returns>The last progress positions index.</returns>
	public int GetLastProgressPositionsIndex()
	{
		// Returns 0 when no node matches playerLevel, as MakeMovingLine expects.
		int index = 0;
		// Besides finding the index, this starts the matching node's center-on-child toggle as a
		// side effect.
		for (int i = 0; i < lineMakerObject.points.Length; i++) 
		{
			UIMapNode mapNode = lineMakerObject.points [i].GetComponent<UIMapNode> ();
			if(mapNode != null && mapNode.NodeNumber == MapManager.playerLevel)
			{
				if(mapNode.centerOnChild != null)
				{
					StartCoroutine(mapNode.ToggleCenterOnChild(3f));					
				}
				break;
			}
			index++;
		}
		// index reaches Length only when no node matched.
		return index < lineMakerObject.points.Length ? index : 0;
	}

	void PrepareLine(int nodeIndex)
	{
		Vector3[] indexPosition = new Vector3[nodeIndex + 1];
		System.Array.Copy(progressPoints, indexPosition, nodeIndex + 1);

		changePositions = indexPosition;
		// Needs nodeIndex of at least 1, which MakeMovingLine ensures by handling index 0 first;
		// the duplicated point gives the end a place to move from.
		changePositions[changePositions.Length-1] = changePositions[changePositions.Length-2];
	}
	
	void Redraw()
	{
		// The old line object is destroyed before a new VectorLine is built from the current
		// points.
		Destroy(myLine.vectorObject.gameObject);
		MakeLine(changePositions);
		canMove = true;
	}
	
	void LoadNextPosition()
	{
		int len = changePositions.Length+1;
		UIMapNode node = lineMakerObject.points[changePositions.Length-1].GetComponent<UIMapNode>();
		// Stops when the node just reached is at or past the player's level, or when one more
		// point would exceed the node count.
		if(node.NodeNumber >= MapManager.playerLevel || len > progressPoints.Length)
		{
			Debug.Log("Reached Level (" + node.NodeNumber + ") or the end of current map");
			StartCoroutine(OnProgressiveLineComplete(1f));
			return;
		}

		// Grows the line by one point, duplicating the current end as the new moving end; length 4
		// becomes 5, with point 4 equal to point 3.
		Vector3[] moveToPosition  = new Vector3[len];
		
		System.Array.Copy(changePositions, moveToPosition, changePositions.Length);
		changePositions = moveToPosition;
		
		changePositions[changePositions.Length-1] = changePositions[changePositions.Length-2];
		
		Redraw();
	}
	
	IEnumerator OnProgressiveLineComplete(float delay, bool showLevelUp = true)
	{
		yield return new WaitForSeconds(delay);

		if(showLevelUp)
		{
			// Both messages travel up the transform hierarchy, and no receiver is required.
			SendMessageUpwards("DisplayClaimAndLevel", SendMessageOptions.DontRequireReceiver);
		}else
		{
			SendMessageUpwards("DisplayQuit", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void MakeLine (Vector3[] positions)
	{
		VectorLine.vectorLayer3D = guiLayer;
		VectorLine.SetCamera3D(CameraManager.MainCamera);
		mThickness = thickness;
		screenHeight = Screen.height;
		screenWidth = Screen.width;
		mWidth = thickness * (screenHeight / 129);
		
		myLine = new VectorLine("ProgressLine", positions, color, lineMaterial, mWidth, lineType, joins);
		myLine.vectorObject.transform.parent = this.transform;	
		myLine.Draw3D();
		// The line object is moved one unit along z after drawing.
		myLine.vectorObject.transform.position = new Vector3(myLine.vectorObject.transform.position.x, myLine.vectorObject.transform.position.y, myLine.vectorObject.transform.position.z + 1f);
	}
	#endregion

}
