/*
 * Builds a grid of WinBoxHighlighter objects, one per reel and row, that mark winning symbols, and
 * spawns flying effects that travel from a symbol's box to a target. CreateWinBoxes must finish
 * before any method that indexes the grid; it creates the boxes over several frames, hides them
 * all and then calls onCreationComplete. AddWinBox shows a box, either at once or after a per-reel
 * delay, and darkens the reels. The Hide methods clear boxes and bump a per-box counter that drops
 * delayed adds still waiting. The flying methods schedule UpdateFreeSpinsText, which also shows
 * the amount last stored by a star or generic effect.
 */
using UnityEngine;
using System.Collections.Generic;
using P31RestKit;
using System;
using System.Collections;

public class WinBoxes : MonoSingleton<WinBoxes> 
{
	/// <summary>
	/// Starts as an empty delegate so CreateWinBoxes can call it without a null check; callers
	/// replace it or add handlers to learn when the grid is ready.
	/// </summary>
	public System.Action onCreationComplete = () =>
	{
	};

	/// <summary>
	/// Indexed [reel, row] and null until CreateWinBoxes allocates it, so methods that index it
	/// directly, such as GetWinBoxHighlighter and LockSymbol, need creation to have run first.
	/// </summary>
	private WinBoxHighlighter[,] reelWinBoxes;

	// Counts hides per box, so a delayed add started before a hide of its box is dropped.
	private int[,] hideCounts;

	/// <summary>
	/// Applied per reel index in AddWinBoxDelayed: with 0.05, reel 0 waits 0 s and reel 3 waits
	/// 0.15 s.
	/// </summary>
	[Tooltip("The symbol win highlight speed, from left to right. The larger the number the slower the effect will be.")]
	[SerializeField]
	private float highlightDelay = 0.05f;
	
	[Tooltip("The actual 'box highlight' effect prefab. One is instantiated on each symbol on start and displayed when it is a winning symbol")]
	[SerializeField]
	private WinBoxHighlighter winBoxPrefab;
	
	[Tooltip("The parent transform where all WinBoxes are created under, should be an NGUI panel or be under an NGUI panel")]
	public Transform winBoxesRoot;	

	[System.NonSerialized]
	public UITweener darkenBG;
	
	/// <summary>
	/// Set once the darkener tween has been played toward the dark state, so repeated DarkenReels
	/// or Undarken calls do not replay it.
	/// </summary>
	private bool darkened = false;
	
	[SerializeField]
	GameObject flyingStarPrefab;
	[SerializeField]
	Transform flyingStarParent;
	
	//This is the middle point which flying effects will swoop through, on their way to the destination, usually placed in the middle of the screen
	[Tooltip("The middle point which flying effects will swoop through, on their way to the destination, usually placed in the middle of the screen")]
	[SerializeField]
	Transform flyingStarMidPoint;
	
	/// <summary>
	/// Falls back to FreeSpinUI's flying-star parent when none is assigned, and stores it in the
	/// field so the lookup is done once.
	/// </summary>
	GameObject FlyingStarParentObject 
	{
		get 
		{
			if (flyingStarParent == null && MonoSingleton<FreeSpinUI>.Instance != null)
			{
				flyingStarParent = MonoSingleton<FreeSpinUI>.Instance.flyingStarParent.transform;
			}
			return flyingStarParent.gameObject;
		}
	}

	/// <summary>
	/// Same lazy fallback and caching as FlyingStarParentObject, using the midpoint held by
	/// FreeSpinUI's flying-star parent.
	/// </summary>
	Transform FlyingStarMidPoint
	{
		get 
		{
			if (flyingStarMidPoint == null && MonoSingleton<FreeSpinUI>.Instance != null)
			{
				flyingStarMidPoint = MonoSingleton<FreeSpinUI>.Instance.flyingStarParent.flyingStarMidPoint.transform;
			}
			return flyingStarMidPoint;
		}
	}
	
	[SerializeField]
	GameObject flyingPowerUpPrefab;
	[SerializeField]
	int powerUpEffectCount = 3;
	/// <summary>
	/// A single shared highlight found by tag in Awake; AddWinBoxLightning moves it onto whichever
	/// box is struck, so it marks one box at a time.
	/// </summary>
	GameObject powerUpWinBox;
	
	[SerializeField]
	int lightningPointsMin = 4;
	[SerializeField]
	int lightningPointsMax = 9;
	[SerializeField]
	bool ignoreTimeScale = false;
	[SerializeField]
	float flyDelay = 0;
	/// <summary>
	/// Range in seconds for each power-up flight: x is the shortest and y the longest, and equal
	/// values give a fixed time.
	/// </summary>
	[SerializeField]
	Vector2 flyTime = new Vector2(0.03f,0.16f);
	
	[SerializeField]
	GoEaseType easeType;
	
	public void Awake()
	{
		powerUpWinBox = GameObject.FindGameObjectWithTag("PowerUpWinBox");
		
		// Hidden at startup so it appears only once AddWinBoxLightning places it.
		if (powerUpWinBox) NGUITools.SetActive(powerUpWinBox.gameObject, false);
	}
		
#region normal winboxes
	public WinBoxHighlighter GetWinBoxHighlighter(int reel, int num)
	{
		return reelWinBoxes[reel, num];
	}

	public bool hideBackgroundSymbolWhenHighlighting = false;

	/// <summary>
	/// preHighlight boxes are shown within this call and do not darken the reels; all others go
	/// through the AddWinBoxDelayed coroutine. The default highlightColor is default(Color), fully
	/// transparent black.
	/// </summary>
	public void AddWinBox (int reel, int pos, int lineNumber, Color highlightColor = default(Color), bool playFullEffect = true, int reelWinPropIndex = -1, bool cycleWithOthers = true, bool preHighlight = false)
	{
		if (!preHighlight)
			StartCoroutine(AddWinBoxDelayed(reel, pos, lineNumber, highlightColor, playFullEffect, reelWinPropIndex, cycleWithOthers, preHighlight));
		else
		{
			AddWinBoxImmediate(reel, pos, lineNumber, highlightColor, playFullEffect, reelWinPropIndex, cycleWithOthers, preHighlight);
		}
	}

	IEnumerator AddWinBoxDelayed(int reel, int pos, int lineNumber, Color highlightColor, bool playFullEffect, int reelWinPropIndex, bool cycleWithOthers, bool preHighlight)
	{
		// Snapshot of this box's hide count before any wait; before CreateWinBoxes hideCounts is
		// null and the stale check below is skipped.
		int hideCount = hideCounts != null ? hideCounts[reel, pos] : 0;
		// Only positive line numbers are staggered by reel: with highlightDelay 0.05, reel 4 waits
		// 0.2 s. Cancelled spins and non-line wins fall straight through.
		if (lineNumber > 0 && highlightDelay > 0 && 
			!MonoSingleton<ReelsManager>.Instance.spinCancelled)
			yield return new WaitForSeconds(reel * highlightDelay);
		
		// A HideWinBox on this box during the wait raised its count, so this add is stale and is
		// dropped.
		if (hideCounts != null && hideCounts[reel, pos] != hideCount)
			yield break;
		
		AddWinBoxImmediate(reel, pos, lineNumber, highlightColor, playFullEffect, reelWinPropIndex, cycleWithOthers, preHighlight);
	}

	void AddWinBoxImmediate(int reel, int pos, int lineNumber, Color highlightColor, bool playFullEffect, int reelWinPropIndex, bool cycleWithOthers, bool preHighlight)
	{
		// Mechanical win types get a transparent color, and the color tween below is skipped for
		// them as well.
		if (LinesManager.IsMechanicalWinType(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType))
			highlightColor = new Color(0,0,0,0);

		string symbol = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reel, pos);

		if (reelWinBoxes != null)
		{
			// The color tween runs only when both LinesManager and ReelWinCycler instances exist;
			// otherwise the box keeps its current color.
			if (MonoSingleton<LinesManager>.Instance && MonoSingleton<ReelWinCycler>.Instance)
			{
				Color color = highlightColor;
				if (!LinesManager.IsMechanicalWinType(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType))
					TweenColor.Begin(reelWinBoxes[reel,pos].gameObject, 0.05f, color);
			}

			// A zero or negative lineNumber attaches no line, and a reelWinPropIndex of -1 or less
			// attaches no non-line win; a box can receive both.
			if (lineNumber > 0)
				reelWinBoxes[reel,pos].ConnectLineToWinBox(lineNumber);

			if (reelWinPropIndex > -1)
				reelWinBoxes[reel,pos].ConnectNonLineToWinBox(reelWinPropIndex, cycleWithOthers);
	
			reelWinBoxes[reel,pos].ActivateTopSymbol(symbol, true, playFullEffect, reel, pos, playFullEffect, preHighlight);
		}
		
		// Darkening runs even when the grid does not exist yet, since it only touches the darkener
		// tween.
		if (!preHighlight)
			DarkenReels();
	}

	/// <summary>
	/// Unlike AddWinBox, this shows the symbol immediately with no color tween or line link, and it
	/// always darkens the reels.
	/// </summary>
	public void AddWinBoxLightning(int reel, int pos)
	{
		string symbol = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.GetSymbol(reel, pos);
		if (powerUpWinBox)
		{
			powerUpWinBox.transform.position = reelWinBoxes[reel,pos].transform.position;
			NGUITools.SetActive(powerUpWinBox.gameObject, true);
		}
		
		reelWinBoxes[reel,pos].ActivateTopSymbol(symbol,true,true, reel, pos, false, false);
		
		DarkenReels();
	}

	public void LockSymbol(int reel, int row, bool lockSymbol, bool forceLock = false, bool dontShowEffect=false)
	{
		reelWinBoxes[reel,row].LockSymbol(lockSymbol, forceLock, dontShowEffect);
	}

	public void ClearLocks()
	{
		// Locks carry over into a following respin or free spin; they are hidden only when the
		// machine's next token is neither.
		bool hidelocks = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken()!= SlotMachine.SpinType.RESPIN &&
			!(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN);
		
		if (hidelocks)
		{
			HideLocks();
		}
	}

	private void HideLocks()
	{
		if (reelWinBoxes == null) return;
		for(int numReel=0; numReel < reelWinBoxes.GetLength(0); numReel++)
		{
			for(int numPos=0; numPos < reelWinBoxes.GetLength(1); numPos++)
			{
				reelWinBoxes[numReel, numPos].HideLock();
			}
		}
	}

	/// <summary>
	/// Builds a text grid of the machine's symbolsLocked flags, one line per row with reels across
	/// and each value followed by three spaces, and logs it through Debug.LogError.
	/// </summary>
	public void PrintLocked()
	{
		string lockedGrid = string.Empty;
		for(int j=0; j < reelWinBoxes.GetLength(1); j++)
		{
			for (int i=0; i < reelWinBoxes.GetLength(0); i++)
			{
				lockedGrid += MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.symbolsLocked[i, j].ToString() + "   ";
			}
			lockedGrid+="\n";
		}
		Debug.LogError(lockedGrid);
	}
	
	/// <summary>
	/// Asks every box to resynchronise its effect; the grid must already exist.
	/// </summary>
	public void SynchronizeEffects()
	{
		for(int numReel=0; numReel < reelWinBoxes.GetLength(0); numReel++)
		{
			for(int numPos=0; numPos < reelWinBoxes.GetLength(1); numPos++)
			{
				reelWinBoxes[numReel, numPos].SynchronizeEffect();
			}
		}
	}

	public void DarkenReels()
	{
		if (!darkened)
		{
			darkened = true;
			// Darkening plays the tween with Play(false), NGUI's reverse direction, while Undarken
			// plays it forward, so the tween's forward end must be the undarkened look.
			if (darkenBG != null)
				darkenBG.Play(false);
		}
	}
	
	public void DarkenReelsTimed(float time)
	{
		// Cancels every pending Invoke on this component, including scheduled UpdateFreeSpinsText
		// calls, and restarts the Undarken timer: a 2 s call at t=0 followed by a 2 s call at t=1
		// undarkens at t=3.
		CancelInvoke();
		if (!darkened)
		{
			darkened = true;
			if (darkenBG != null)
				darkenBG.Play(false);
			
		}
		Invoke("Undarken",time);
	}

	public void Undarken()
	{
		// Does nothing when the reels are not darkened.
		if(darkened)
		{
			darkened = false;
			if (darkenBG != null)
				darkenBG.Play(true);
		}
	}
#endregion

	public void SetupReelDarkener()
	{
		// When no object carries the 'ReelDarkener' tag, darkenBG keeps its previous value; a
		// missing tag or a missing TweenAlpha is logged as an error.
		GameObject bg = GameObject.FindGameObjectWithTag("ReelDarkener");
		if (!bg) 
		{
			Debug.LogError("Unable to find reels' darkener, should be a sprite tagged with 'ReelDarkener' or connected in the inspector.", gameObject);
		}
		else
		{
			darkenBG = bg.transform.GetComponent<TweenAlpha>();
		}

		if (darkenBG == null)
		{
			Debug.LogError("darkenBG not set, Make sure there is a TweenAlpha attached to the parent of the darkener sprite tagged 'ReelDarkener'", gameObject);
		}
	}

	public void ActivateTopSymbolPreview(int reel, int pos, string item)
	{
		// Shows the given symbol on a box without a color tween, line link or darkening.
		reelWinBoxes[reel, pos].ActivateTopSymbol(item,true,true, reel, pos, false, false);		
	}

	public void HideWinBox(int reel, int row, bool finalClear = true)
	{
		// Stops all pending Invokes on this component and any delayed AddWinBox for this box, so
		// hiding one box also drops queued text updates.
		CancelInvoke();
		if (hideCounts != null)
			hideCounts[reel,row]++;
		reelWinBoxes[reel,row].DisableTopSymbol(finalClear);
		reelWinBoxes[reel,row].Hide();
		reelWinBoxes[reel,row].ResetWinProps();
	}

	public void HideAllOnRow(int row, bool finalClear = true)
	{
		// Logs when the grid is missing but still runs the loop, so it must be called after
		// CreateWinBoxes; it leaves the reels darkened.
		if (reelWinBoxes == null) Debug.LogError("reelWinBoxes is null");
		for(int numReel=0; numReel < reelWinBoxes.GetLength(0); numReel++)
		{
			HideWinBox(numReel,row,finalClear);
		}
	}

	public void HideAllOnColumn(int reel, bool finalClear = true)
	{
		// Same precondition as HideAllOnRow; hides every row of one reel and leaves darkening
		// alone.
		if (reelWinBoxes == null) Debug.LogError("reelWinBoxes is null");
		for(int numPos=0; numPos < reelWinBoxes.GetLength(1); numPos++)
		{
			HideWinBox(reel,numPos,finalClear);
		}
	}

	public void HideAll(bool finalClear = true)
	{
		// With no grid this only logs and undarkens; otherwise every box is hidden, which also
		// cancels all pending invokes through HideWinBox.
		if (reelWinBoxes == null) Debug.LogError("reelWinBoxes is null");

		if (reelWinBoxes != null)
		{
			for(int numReel=0; numReel < reelWinBoxes.GetLength(0); numReel++)
			{
				for(int numPos=0; numPos < reelWinBoxes.GetLength(1); numPos++)
				{
					HideWinBox(numReel, numPos, finalClear);
				}
			}
		}

		Undarken();
	}

	public void HideOnlyCyclingWins(bool finalClear = true)
	{
		if (reelWinBoxes == null) Debug.LogError("reelWinBoxes is null");
		
		if (reelWinBoxes != null)
		{
			for(int numReel=0; numReel < reelWinBoxes.GetLength(0); numReel++)
			{
				for(int numPos=0; numPos < reelWinBoxes.GetLength(1); numPos++)
				{
					// Only boxes whose CycleWithOthers is set are hidden, and the darkener is left
					// as it is.
					if (reelWinBoxes[numReel, numPos].CycleWithOthers)
						HideWinBox(numReel, numPos, finalClear);
				}
			}
		}
	}

	public void SetTopSymbolAlwaysActive(int reel, int row, bool state)
	{
		reelWinBoxes[reel, row].SetTopSymbolAlwaysActive(state);
	}
	
	/// <summary>
	/// Amount from the latest star or generic effect, shown by the next UpdateFreeSpinsText and
	/// then cleared; a later effect overwrites one not yet shown.
	/// </summary>
	[SerializeField]
	string specialShowAmmount = string.Empty;

	public IEnumerator CreateWinBoxes()
	{

		// A missing prefab or root is only logged and creation continues; the loop below needs
		// both.
		if (winBoxPrefab == null)
		{
			Debug.LogError("no winbox prefab set in WinBoxes manager", gameObject);
		}
		
		if (!winBoxesRoot)
		{
			GameObject go = GameObject.FindGameObjectWithTag("WinBoxes");
			if (go)
				winBoxesRoot = go.transform; 
		}
		
		if (winBoxesRoot == null)
		{
			Debug.LogError("winBoxesRoot not set. Hint: this should be set to the GameObject named 'WinBoxes' or 'Highlighters' under Panel_Highlighters, or tag it as 'WinBoxes'", gameObject);
		}

		// Each yield spreads setup over frames; the darkener is looked up one frame after the
		// coroutine starts.
		yield return null;
		SetupReelDarkener();

		
		yield return null; //aid the ordering

		
		// The grid size comes from the machine's reel and row counts, and hideCounts gets the same
		// shape with every count at zero.
		reelWinBoxes = new WinBoxHighlighter[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels, MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows];
		hideCounts = new int[reelWinBoxes.GetLength(0), reelWinBoxes.GetLength(1)];


		SymbolPositionManager.E_CAMERA_SPACE cameraSpace = MonoSingleton<SymbolPositionManager>.Instance.GetWinboxCameraSpace();
		
		for(int reel = 0; reel < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; reel++) //[3]Loop to populate the reel win boxes
		{
			for(int row = 0; row < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfRows; row ++)
			{	
				// One box is created per frame, so a 5 by 3 machine takes 15 frames plus the waits
				// around the loop.
				yield return null;
				GameObject go = NGUITools.AddChild(winBoxesRoot.gameObject, winBoxPrefab.gameObject);
				reelWinBoxes[reel,row] = go.GetComponent<WinBoxHighlighter>();
				MonoSingleton<SymbolPositionManager>.Instance.RecursivelyChangeLayer(cameraSpace, go.transform);

				Vector3 pos = MonoSingleton<SymbolPositionManager>.Instance.GetPosition(cameraSpace, reel, row + 1); //add 1, since the symolboxmanager doesnt start at 0
				// x and y come from the symbol position, but z is taken from the parent so every
				// box sits in the panel's depth plane.
				go.transform.position = new Vector3(pos.x, pos.y, go.transform.parent.position.z);
				go.transform.localScale = Vector3.one;
				
				reelWinBoxes[reel,row].InitializeTopSymbol(reel,row);
			}
		}

		yield return null;
		// Every box starts hidden and the reels undarkened; onCreationComplete fires half a second
		// later.
		HideAll();
		yield return new WaitForSeconds(0.5f);
		onCreationComplete();

	}
	
	public void CreateFlyingStarEffect(int reel, int pos, Vector3 flyToPos, 
						string showAmmount = "", GameObject sendReachedEventTo = null, 
						float flyTime = .5f, bool useMidPoint = true, 
						GoEaseType easeType = GoEaseType.QuadInOut)
	{
		// Inside this method flyTime and easeType refer to the parameters, which hide the fields
		// of the same names.
		GameObject go = NGUITools.AddChild(FlyingStarParentObject, 
			flyingStarPrefab, true);
		
		// A flyFromPos of exactly Vector3.zero counts as unset, and the box's own position is used
		// instead.
		var copyInitPos = (reelWinBoxes[reel,pos].flyFromPos != Vector3.zero) 
			? reelWinBoxes[reel,pos].flyFromPos 
			: reelWinBoxes[reel,pos].gameObject.transform.position;

		go.transform.position = copyInitPos;
		
		Vector3[] path;
		

		if (useMidPoint)
		{
			path = new Vector3[3];
			path[0] = copyInitPos;
			//midpoint is the transform which you place in the NGUI Panel, to create convexity in the flying.
			path[1] = FlyingStarMidPoint.position; //Path in convex shape
			path[2] = new Vector3(flyToPos.x,flyToPos.y, flyToPos.z);	
		}
		else 
		{
			path = new Vector3[2];
			path[0] = copyInitPos;
			path[1] = new Vector3(flyToPos.x,flyToPos.y, flyToPos.z);
		}
		
		FlyToTarget fly = go.GetComponent(typeof(FlyToTarget)) as FlyToTarget;
		fly.time = flyTime;
		fly.Fly(path, sendReachedEventTo);

		// The free-spins text refreshes after flyTime seconds, when the star's flight ends;
		// showAmmount waits in specialShowAmmount until then.
		Invoke("UpdateFreeSpinsText", flyTime);	
		
		specialShowAmmount = showAmmount;
		
		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.getStar, "UI");		
	}

	//Generates a lightning effect from a position to an end, with a number of random point in-between
	// at random offsets
	public void CreateFlyingPowerUpEffect(int reel, int pos, Vector3 flyTo, GameObject sendReachedEventTo = null)
	{
		// Each of the powerUpEffectCount bolts gets its own flight time and random path and
		// schedules its own UpdateFreeSpinsText, so the text refreshes once per bolt.
		for (int i=0; i < powerUpEffectCount; i++)
		{

			float time;
			
			// With flyTime (0.03, 0.16), each bolt takes between 0.03 and 0.16 s; equal ends skip
			// the random draw.
			if (flyTime.x == flyTime.y)
			time = flyTime.x;
			else
			time = UnityEngine.Random.Range(flyTime.x,flyTime.y);

			GameObject go = NGUITools.AddChild(FlyingStarParentObject, flyingPowerUpPrefab, true);

			var copyInitPos = (reelWinBoxes[reel,pos].flyFromPos != Vector3.zero) 
				? reelWinBoxes[reel,pos].flyFromPos 
				: reelWinBoxes[reel,pos].gameObject.transform.position;

			go.transform.position = copyInitPos;

			Vector3[] path = CreateLightningPath(copyInitPos, flyTo, lightningPointsMin, lightningPointsMax);

			FlyToTarget fly = go.GetComponent(typeof(FlyToTarget)) as FlyToTarget;
			fly.ignoreTimeScale = ignoreTimeScale;
			fly.flyDelay = flyDelay;
			fly.flyEaseType = easeType;
			fly.time = time;
			fly.Fly(path, sendReachedEventTo);

			Invoke("UpdateFreeSpinsText", time);	
		}
	}

	public void CreateFlyingBibleEffect(int reel, int pos, Vector3 flyTo, GameObject sendReachedEventTo = null)
	{
		for (int i=0; i < powerUpEffectCount; i++)
		{
			// Same as CreateFlyingPowerUpEffect except that every bolt flies for a fixed 0.4 s.
			float time = 0.4f;
			
			GameObject go = NGUITools.AddChild(FlyingStarParentObject, flyingPowerUpPrefab, true);
			
			var copyInitPos = (reelWinBoxes[reel,pos].flyFromPos != Vector3.zero) 
				? reelWinBoxes[reel,pos].flyFromPos 
				: reelWinBoxes[reel,pos].gameObject.transform.position;
			
			go.transform.position = copyInitPos;
			
			Vector3[] path = CreateLightningPath(copyInitPos, flyTo, lightningPointsMin, lightningPointsMax);
			
			FlyToTarget fly = go.GetComponent(typeof(FlyToTarget)) as FlyToTarget;
			fly.ignoreTimeScale = ignoreTimeScale;
			fly.flyDelay = flyDelay;
			fly.flyEaseType = easeType;
			fly.time = time;
			fly.Fly(path);
			
			Invoke("UpdateFreeSpinsText", time);	
		}
	}

	public void CreateFlyingGenericEffect(GameObject flyingPrefab, int reel, int pos, Vector3 flyToPos, string showAmmount = "", GameObject sendReachedEventTo = null, float flyTime = .5f, bool useMidPoint = true,
		GoEaseType easeType = GoEaseType.QuadInOut)
	{
		// Any prefab can be passed, but only one carrying a FlyToTarget component is started on
		// its flight.
		GameObject go = NGUITools.AddChild(FlyingStarParentObject, flyingPrefab.gameObject, true);

		var copyInitPos = (reelWinBoxes[reel,pos].flyFromPos != Vector3.zero) 
			? reelWinBoxes[reel,pos].flyFromPos 
				: reelWinBoxes[reel,pos].gameObject.transform.position;

		go.transform.position = copyInitPos;

		Vector3[] path;
		

		if (useMidPoint)
		{
			Debug.Log("Flying 3+ points");
			path = new Vector3[3];
			path[0] = copyInitPos;
			//midpoint is the transform which you place in the NGUI Panel, to create convexity in the flying.
			path[1] = FlyingStarMidPoint.position; //Path in convex shape
			path[2] = new Vector3(flyToPos.x,flyToPos.y, flyToPos.z);	
		}
		else 
		{
			Debug.Log("Flying A to B");
			path = new Vector3[2];
			path[0] = copyInitPos;
			path[1] = new Vector3(flyToPos.x,flyToPos.y, flyToPos.z);
		}
		
		// The amount is stored at once; it is shown by the next UpdateFreeSpinsText, whether
		// scheduled by WaitAndFly during free spins or by another effect.
		specialShowAmmount = showAmmount;
		FlyToTarget fly = go.GetComponent(typeof(FlyToTarget)) as FlyToTarget;
		if (fly)
		{
			fly.time = flyTime;
			fly.flyEaseType = easeType;
			float popAndWaitTime = 0.75f;
			// The object first punches in scale for 0.75 s and only then starts flying.
			StartCoroutine(WaitAndFly(fly, path, sendReachedEventTo, popAndWaitTime));
		}

		MonoSingleton<SlotsSounds>.Instance.PlaySound(MonoSingleton<SlotsSounds>.Instance.rewards.getStar, "UI");		
	}
	
	IEnumerator WaitAndFly(FlyToTarget flyToTarget, Vector3[] path, GameObject sendReachedEventTo, float popAndWaitTime)
	{
		// The punch target is 1.5 times this manager's own localScale, not the flying object's.
		GoTweenConfig punchScaleConfig = new GoTweenConfig()
			.scale(transform.localScale * 1.5f)
				.setEaseType(GoEaseType.Punch);
		Go.to(flyToTarget.transform, popAndWaitTime, punchScaleConfig);
		yield return new WaitForSeconds(popAndWaitTime);
		
		flyToTarget.Fly(path, sendReachedEventTo);
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType == SlotMachine.SpinType.FREESPIN)
		{
			// Scheduled when flight starts, so it fires after the flight time plus the flyer's
			// start delay, and only during free spins.
			Invoke("UpdateFreeSpinsText", (flyToTarget.time + flyToTarget.flyDelay));
		}	
		
	}

	// This is a kind of bad version, but works, basically merges 3 arrays into one
	Vector3[] StartAndEndPath(Vector3 start, Vector3 end, Vector3[] path)
	{
		// Returns start, the given points, then end: a 3-point path becomes 5 points.
		Vector3[] newPath = new Vector3[path.Length+2];
		
		for (int i=0; i < newPath.Length; i++)
		{
			if (i==0)
			newPath[0] = start;
			else if (i == newPath.Length -1)
			newPath[newPath.Length - 1] = end;
			else
			newPath[i] = path[i-1];
		}

		return newPath;
	}
	
	//Creates a path of a lightning used for powerups
	Vector3[] CreateLightningPath(Vector3 start, Vector3 end, int minPoints, int maxPoints)
	{
		//works out the wobbliness
		int numPoints = RandomSet.singleInRange(minPoints,maxPoints);
		// The path holds numPoints interior points plus both ends.
		Vector3[] path = new Vector3[numPoints + 2];
		path[0] = start;
		path[numPoints + 1] = end;
		
		for (int i=1; i<=numPoints; i++)
		{
			// With numPoints 4 the interior points sit at 0.2, 0.4, 0.6 and 0.8 of the way from
			// start to end.
			float percent = i/(float)(numPoints+1);
			
			//works out where it needs to go in the x and y axis
			var diff = (end - start) * percent + start;
			
			//works out the wobbository
			var dist =  Vector3.Distance(start,end);
			var noise =  dist*0.1f;
			// Noise is 10% of the distance and tapers to zero at both ends, peaking halfway: for a
			// 10-unit bolt at 0.4 the factor is 1 × (1 − 0.2) = 0.8.
			var noisePercent = noise*(1 - Mathf.Abs( (percent-0.5f) * 2));
			
			// Jitter in x is up to ±noisePercent and in y only a tenth of that; the two-argument
			// Vector3 leaves the added z at 0, so z follows the straight line.
			path[i] = diff + new Vector3(UnityEngine.Random.Range(-1f,1f) * noisePercent , UnityEngine.Random.Range(-0.1f,0.1f) * noisePercent);
		}
		
		return path;
	}
	
	/// <summary>
	/// Called through Invoke by the flying effects, so FreeSpinUI must exist whenever they run.
	/// </summary>
	public void UpdateFreeSpinsText()
	{
		MonoSingleton<FreeSpinUI>.Instance.UpdateFreeSpinsText();
		
		// Extra-spins message is shown once when the last flying effect passed a non-empty amount.
		if (specialShowAmmount!=string.Empty)
		{
		
		MonoSingleton<FreeSpinUI>.Instance.additionalSpinsMessage.ShowMessage(specialShowAmmount);
		specialShowAmmount = string.Empty;
		}
	}
}
