/*
 * Stores each reel cell's world position as seen by the reels camera, plus the same point
 * converted into the game camera's space, so effects can sit under either camera. Init must size
 * both grids before SetItem fills them. GetPosition reads either grid, and GetLinePosition moves
 * out-of-range columns beyond the first or last reel. Winboxes use the reels camera only for games
 * in the serialized list.
 */
using UnityEngine;
using System.Collections.Generic;

public class SymbolPositionManager : MonoSingleton<SymbolPositionManager>
{
	public enum E_CAMERA_SPACE
	{
		REELS,
		GAME,
		NONE
	};

	public bool IsReady{
		get;private set;
	}

	public Camera reelsCamera;
	public Camera gameCamera;

	Vector3[,] reelPositions;
	Vector3[,] gamePositions;

	[Header("Winbox Render Option")]
	[Tooltip("Games in this list will render under the Reels Camera otherwise they render under the Game Camera")]
	[SerializeField]
	List<GlobalGameNames.GameNames> relocateWinboxesToReelsCamera = new List<GlobalGameNames.GameNames>{
		GlobalGameNames.GameNames.lighting,
		GlobalGameNames.GameNames.cleo,
		GlobalGameNames.GameNames.sphinx,
		GlobalGameNames.GameNames.wheel_of_wealth,
		GlobalGameNames.GameNames.popeye_slots
	};

	public E_CAMERA_SPACE GetWinboxCameraSpace()
	{
		if(relocateWinboxesToReelsCamera.Contains(SlotsApp.game))
			return E_CAMERA_SPACE.REELS;
		
		return E_CAMERA_SPACE.GAME;
	}

	public void Init(int reelCount, int rowCount)
	{
		reelPositions = new Vector3[reelCount, rowCount];
		gamePositions = new Vector3[reelCount, rowCount];
	}
	
	public void SetItem(int column, int row, Vector3 worldPosition)
	{
		reelPositions[column, row] = worldPosition;
		
		Vector3 gamePosition = CalculateWorldToScreenSpace(reelsCamera, gameCamera, worldPosition);

		gamePositions[column, row] = gamePosition;

		//Use for debugging only
		GameObject p = NGUITools.AddChild(gameObject);
		p.name = "point";
		p.AddComponent<GizmoPoint>();
		p.transform.position = gamePosition;
			
			
		// IsReady depends only on the cell at the highest column and row, so it turns true
		// whenever that cell gets a non-zero position, whatever the other cells hold.
		if( gamePositions[gamePositions.GetLength(0)-1, gamePositions.GetLength(1)-1] != Vector3.zero )
		{
			IsReady = true;
		}
	}
	
	public Vector3 GetPosition (E_CAMERA_SPACE cameraSpace, int column, int row)
	{
		switch (cameraSpace) {
		case E_CAMERA_SPACE.REELS:
			return reelPositions[column, row];
		case E_CAMERA_SPACE.GAME:
			return gamePositions[column, row];
		default:
			return reelPositions[column, row];
		}
	}

	public Vector3 GetLinePosition (int column, int row, float extendLineDistance = 2.0f)
	{
		Vector3 extendLineVector3 = new Vector3(extendLineDistance, 0, 0);
		Vector3 offset = Vector3.zero;
		
		// With the default distance and five reels, column -1 gives reel 0 shifted by (-2,0,0) and
		// column 5 gives reel 4 shifted by (2,0,0); row is not clamped.
		if(column < 0){
			column = 0;
			offset = extendLineVector3 * -1.0f;
		}else if(column >= MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels){
			column = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels-1;
			offset = extendLineVector3;
		}
		
		return reelPositions[ column, row ] + offset;
	}
	
	Vector3 CalculateWorldToScreenSpace(Camera world, Camera screen, Vector3 worldPoint) {
		// Projects to screen pixels through one camera and back through the other, reusing the
		// depth from the first camera as distance from the second.
		return screen.ScreenToWorldPoint(world.WorldToScreenPoint(worldPoint));
	}
	
	public void RecursivelyChangeLayer( E_CAMERA_SPACE cameraSpace, Transform t)
	{
		if(cameraSpace == E_CAMERA_SPACE.REELS){
			t.gameObject.layer = LayerMask.NameToLayer("NGUI2D_Reels");
		}else{
			t.gameObject.layer = LayerMask.NameToLayer("NGUI2D");
		}
		
		if(t.childCount > 0){
			foreach(Transform child in t){
				RecursivelyChangeLayer(cameraSpace, child);
			}
		}
	}
}
