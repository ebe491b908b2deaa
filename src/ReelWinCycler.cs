/*
 * Collects a spin's wins and cycles their highlights on the reels. ShowWinnings reads either
 * ways-pay grids or per-line results from the slots engine, wraps each win in a ReelWinProperties
 * entry and registers one WinBoxes box per winning cell. Update then shows all wins together for
 * one cycle delay before stepping through the entries once a second, invoking each entry's show
 * and hide callbacks and posting OnWinningLineColorChange. HideWinnings is the only place the list
 * is emptied; it also hides lines and boxes and resets the cycle state.
 */
using UnityEngine;

using System.Collections.Generic;
using System;

/// <summary>
/// A reel cell, where column is the reel index and row is the symbol position within that reel.
/// </summary>
public class SymbolCoordinates
{
	public int column;
	public int row;

	public SymbolCoordinates(int Column, int Row)
	{
		column = Column;
		row = Row;
	}
}

/// <summary>
/// Describes one win: its cells plus either a pay line (line object and 1-based number) or a colour
/// with optional text, reward and show and hide callbacks.
/// </summary>
public class ReelWinProperties
{
	private List<SymbolCoordinates> _reelSymbolPos;
	private Color _highlightColor = Color.white;
	private int _lineNumber;
	private LineMaker _lineObject;
	private bool _cycleWithOthers = true;
	private string _symbolText = string.Empty;
	private bool _abbreviateText = true;
	private decimal _rewardValue;

	public System.Action showAction;
	public System.Action hideAction;

	public ReelWinProperties(List<SymbolCoordinates> reelSymbolPositions, Color highlight, bool cycleWithOthers, 
        string symbolText, decimal rewardVal, bool abbreviate)
	{
		this._reelSymbolPos = reelSymbolPositions;
		this._highlightColor = highlight;
		this._cycleWithOthers = cycleWithOthers;
		this._symbolText = symbolText;
		this._abbreviateText = abbreviate;
		this._rewardValue = rewardVal;
	}

	/// <summary>
	/// Line wins always cycle with others and carry no text or reward, so isDisplayValueEmpty is
	/// true for them.
	/// </summary>
	public ReelWinProperties(LineMaker lineObject, int lineNumber, Color lineColor, List<SymbolCoordinates> reelSymbolPositions)
	{
		this._lineObject = lineObject;
		this._lineNumber = lineNumber;
		this._highlightColor = lineColor;
		this._cycleWithOthers = true;
		this._reelSymbolPos = reelSymbolPositions;
	}

	public ReelWinProperties(List<SymbolCoordinates> reelSymbolPositions, Color highlight, 
        bool cycleWithOthers, string symbolText, decimal rewardVal, bool abbreviate, 
        Action show, Action hide)
	{
		this._reelSymbolPos = reelSymbolPositions;
		this._highlightColor = highlight;
		this._cycleWithOthers = cycleWithOthers;
		this._symbolText = symbolText;
		this._rewardValue = rewardVal;
		this._abbreviateText = abbreviate;

		showAction = show;
		hideAction = hide;
	}

	public List<SymbolCoordinates> reelSymbolPos
	{
		get{ return _reelSymbolPos; }
	}

	public Color highlightColor
	{
		get
		{ 
			// When the machine's spin type is a mechanical win type, the stored colour is replaced
			// by fully transparent black, and this includes the colour passed to the win boxes
			// that ReelWinCycler adds.
			if (LinesManager.IsMechanicalWinType(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.spinType)) return new Color(0, 0, 0, 0f);
			return _highlightColor; 
		}
	}

	/// <summary>
	/// Gets the number of the win line (starts from 1).
	/// </summary>
	/// <value>The number of the line.</value>
	public int lineNumber
	{
		get{ return _lineNumber; }
	}

	/// <summary>
	/// Gets the win line object.
	/// </summary>
	/// <value>The line object.</value>
	public LineMaker lineObject
	{
		get{ return _lineObject; }
	}

	public string symbolText
	{
		get{ return _symbolText; }
	}

	public bool cyclWithOthers
	{
		get { return _cycleWithOthers; }
	}

	public bool abbreviateText
	{
		get { return _abbreviateText; }
	}
	
	public decimal rewardValue
	{
		get
		{
			return _rewardValue;
		}
	}

	public bool isDisplayValueEmpty()
	{
		// Empty means no text and a reward of zero or less: text "" with reward 0 is empty, while
		// text "" with reward 5 is not.
		if (!string.IsNullOrEmpty(symbolText) || rewardValue > 0)
		{
			return false;
		}
		return true;
	}
}

public class ReelWinCycler : MonoSingleton<ReelWinCycler>
{
	private SlotsEngine slotsEngine;
	private LinesManager linesManager;

	/// <summary>
	/// Wins in the order they were added; currentFlashing and the indices given to win boxes are
	/// positions in this list.
	/// </summary>
	private List<ReelWinProperties> reelWinProps = new List<ReelWinProperties>();

	private int currentFlashing;
	private int lastFlashing;

	/// <summary>
	/// Counts down each frame while more than one win exists; when it drops below zero it is reset
	/// to winFlashingCycleDelay (1 second) and the next win is shown.
	/// </summary>
	private float currentFlashingWinTimeLeft;
	private float winFlashingCycleDelay = 1f;
	private bool firstCycle;

	/// <summary>
	/// When showing multiple win lines, we will show all lines before cycling through them.
	/// </summary>
	private bool showingAllWins;

	public ReelWinProperties GetCurrentFlashingWin
	{
		get{ return reelWinProps[currentFlashing]; }
	}

	public int ReelWinPropCount
	{
		get { return reelWinProps.Count; }
	}

    public ReelWinProperties GetReelWinPropertyByIndex(int index)
    {
        // A negative index, such as the -1 returned by GetReelWinPropIndex, yields null.
        if (index < 0)
        {
            return null;
        }

        return reelWinProps[index];
    }

    public int GetReelWinPropIndex(ReelWinProperties prop)
    {
        if (reelWinProps.Count > 0)
        {
            for (var i = 0; i < reelWinProps.Count; i++)
            {
                // Compares references, so only the same instance matches.
                if (reelWinProps[i] == prop)
                {
                    return i;
                }
            }
        }

        Debug.LogError("GetReelWinPropIndex is -1. Could not find the ReelWinProperty in the reelWinProps list");
        return -1;
    }

    public void AddWinProperty(List<SymbolCoordinates> reelSymbolPositions, Color highlightColor, 
        Action showAction, Action hideAction, bool cycleWithOthers = true, string symbolText = "",
		decimal rewardVal = 0, bool abbreviate = true)
	{
        ReelWinProperties reelWinProperty = new ReelWinProperties(reelSymbolPositions, highlightColor, cycleWithOthers, symbolText, rewardVal, abbreviate, showAction, hideAction);
		// The entry is added before the boxes so that Count - 1 is this entry's own index, which
		// each box is given.
		reelWinProps.Add(reelWinProperty);

		for (int i = 0; i < reelWinProperty.reelSymbolPos.Count; ++i)
		{
			MonoSingleton<WinBoxes>.Instance.AddWinBox
			(
				reelWinProperty.reelSymbolPos[i].column, 
				reelWinProperty.reelSymbolPos[i].row, 
				0, 
				reelWinProperty.highlightColor, 
				true, 
				reelWinProps.Count - 1, 
				cycleWithOthers,
				false
			);
		}
	}

	public void AddWinProperty(List<SymbolCoordinates> reelSymbolPositions, Color highlightColor, 
        bool cycleWithOthers = true, string symbolText = "", decimal rewardVal = 0, bool abbreviate = true)
	{
		ReelWinProperties reelWinProperty = new ReelWinProperties(reelSymbolPositions, highlightColor, cycleWithOthers, symbolText, rewardVal, abbreviate);
		reelWinProps.Add(reelWinProperty);
		
		for (int i = 0; i < reelWinProperty.reelSymbolPos.Count; ++i)
		{
			MonoSingleton<WinBoxes>.Instance.AddWinBox
			(
				reelWinProperty.reelSymbolPos[i].column, 
				reelWinProperty.reelSymbolPos[i].row, 
				0, 
				reelWinProperty.highlightColor, 
				true, 
				reelWinProps.Count - 1, 
				cycleWithOthers,
				false
			);
		}
	}

	/// <summary>
	/// Line wins take their colour from the line number, pass that number and -1 instead of an
	/// entry index to every win box, and are drawn straight away.
	/// </summary>
	public void AddWinProperty(LineMaker lineObject, int lineNumber, List<SymbolCoordinates> reelSymbolPositions)
	{
		ReelWinProperties reelWinProperty = new ReelWinProperties(lineObject, lineNumber, linesManager.GetLineColor(lineNumber), reelSymbolPositions);
		reelWinProps.Add(reelWinProperty);
		
		for (int i = 0; i < reelWinProperty.reelSymbolPos.Count; ++i)
		{
			MonoSingleton<WinBoxes>.Instance.AddWinBox
			(
				reelWinProperty.reelSymbolPos[i].column, 
				reelWinProperty.reelSymbolPos[i].row, 
				lineNumber, 
				reelWinProperty.highlightColor, 
				true, 
				-1,
				true,
				false
			);
		}

		ShowReelWin (reelWinProperty);
	}

	private void Awake()
	{
		// linesManager must be cached before any line win is added, since that overload reads the
		// line colour from it.
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		linesManager = MonoSingleton<LinesManager>.Instance;
	}
	
	void Update()
	{
		UpdateFlashingWins();
	}

	private void UpdateFlashingWins()
	{
		// We don't want to be able to toggle wins while in the full screen video window
		if ((FullScreenManager.Instance != null) && FullScreenManager.isFullScreenView)
		{
			return;
		}

		if (reelWinProps.Count > 1)
		{
			currentFlashingWinTimeLeft -= Time.deltaTime;

			// With three wins, the first expiry clears the all-wins view and shows index 1, and
			// later expiries show 2, 0, 1 and so on, one per second.
			if (currentFlashingWinTimeLeft < 0)
			{
				currentFlashingWinTimeLeft = winFlashingCycleDelay;

				// Only the first expiry after ShowWinnings clears the all-wins display; on
				// ways-pay machines the win boxes are also told to hide their cycling wins.
				if (showingAllWins)
				{
					linesManager.HideAllLines();

                    if (slotsEngine.machine.waysPay)
                    {
                        MonoSingleton<WinBoxes>.Instance.HideOnlyCyclingWins(true);
                    }
				}
				
				showingAllWins = false;
				ChangeWin();
			}
		}
		else if (reelWinProps.Count == 1 && showingAllWins)
		{
			showingAllWins = false;
			ShowReelWin(reelWinProps[0]);

            if (reelWinProps[0].showAction != null)
            {
                reelWinProps[0].showAction.Invoke();
            }
            
            NotificationCenter.DefaultCenter.PostNotification(this, "OnWinningLineColorChange");
		}
	}

	private void ChangeWin()
	{
		if (reelWinProps.Count > 1)
		{
			HideReelWin(reelWinProps[currentFlashing]);

                lastFlashing = currentFlashing;

                if (reelWinProps[lastFlashing].hideAction != null)
                {
                    reelWinProps[lastFlashing].hideAction.Invoke();
                }

			currentFlashing ++;
			// With three entries, index 2 advances to 3 and wraps to 0.
			if (currentFlashing >= reelWinProps.Count) currentFlashing = 0;

			ShowReelWin(reelWinProps[currentFlashing]);

            if (reelWinProps[currentFlashing].showAction != null)
            {
                reelWinProps[currentFlashing].showAction.Invoke();
            }

            NotificationCenter.DefaultCenter.PostNotification(this, "OnWinningLineColorChange");
		}
	}

	private void AddLineWins()
	{
		for (int i = 0; i < slotsEngine.machine.numberOfLines; i++)
		{
			if (slotsEngine.machine.lineCreditValues[i] > 0)
			{
				List<SymbolCoordinates> reelSymPos = new List<SymbolCoordinates> ();
				for (int c = 0; c < slotsEngine.machine.numberOfReels; ++c)
				{
					// Each line stores one row per reel, and -1 marks a reel that is not part of
					// the win, so that reel is left out.
					int winningSymbolIndex = slotsEngine.machine.lineWinningSymbols[i][c];
					if (winningSymbolIndex > -1)
					{
						reelSymPos.Add (new SymbolCoordinates (c, winningSymbolIndex));
					}
				}

				// The number passed on is 1-based, which is why ShowReelWin and HideReelWin
				// subtract one to index linesManager.lines.
				AddWinProperty (linesManager.lines [i], i + 1, reelSymPos);
			}
		}
	}

	private void AddWaysWins()
	{
		for (int i = 0; i < slotsEngine.machine.waysWinningSymbols.Count; i++)
		{	
			List<SymbolCoordinates> reelSymPos = new List<SymbolCoordinates> ();
			for (int c = 0; c < slotsEngine.machine.waysWinningSymbols[i].GetLength(0); ++c)
			{
				for (int r = 0; r < slotsEngine.machine.waysWinningSymbols[i].GetLength(1); ++r)
				{
					// Each way win is a column-by-row grid of flags, and every set cell becomes
					// one coordinate.
					if(slotsEngine.machine.waysWinningSymbols[i][c,r]){
						reelSymPos.Add (new SymbolCoordinates (c, r));
					}
				}
			}
			// Each way gets a random opaque colour and uses the overload without callbacks, so it
			// cycles with the others.
			AddWinProperty(reelSymPos, new Color(UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value));
		}
	}

	/// <summary>
	/// Cycles through the win animations. If there is only one win or it's clumped then stays the same.
	/// </summary>
	public void ShowWinnings()
	{
		// New entries are appended to whatever the list already holds.
		if (slotsEngine.machine.waysPay)
		{
			AddWaysWins();
		}
		else
		{
			AddLineWins();
		}
		
		// The next Update sees this flag and shows every win together before cycling starts.
		showingAllWins = true;
	}

	public void HideWinnings()
	{
		if (reelWinProps.Count > 0)
		{
			firstCycle = true;

			for (int i = 0; i < reelWinProps.Count; i++)
			{
                if (reelWinProps[i].hideAction != null)
                {
                    reelWinProps[i].hideAction.Invoke();
                }

				// Line wins are switched off through their own line object, and all other entries
				// go to HideReelWin.
				if (reelWinProps[i].lineObject != null)
				{
					reelWinProps[i].lineObject.InstantLineActive(false);
				}
				else
				{
					HideReelWin(reelWinProps[i]);
				}
			}

			reelWinProps.Clear();

		}

		// Resetting the timer gives the next ShowWinnings one full delay with all wins shown
		// before the first change, and resetting both indices restarts the cycle at the front of
		// the list.
		currentFlashingWinTimeLeft = winFlashingCycleDelay;

		linesManager.ClearLineLabel();

		currentFlashing = 0;
		lastFlashing = 0;

		linesManager.HideAllLines();
		MonoSingleton<WinBoxes>.Instance.HideAll(true);


		MonoSingleton<ReelsManager>.Instance.StopAllBlinks();

	}

	private void ShowReelWin(ReelWinProperties property)
	{
    	if (property.lineObject != null)
		{
			// The line is drawn instantly only when the level's win line style for this spin type
			// is VIDEO; for any other style the call passes false.
			linesManager.lines[property.lineNumber - 1].InstantLineActive(LevelManager.CurrentLevel.GetWinLineStyleFromSpinType(slotsEngine.machine.spinType) == LinesManager.WINLINE_STYLE.VIDEO);
		}
	}

	private void HideReelWin(ReelWinProperties property)
	{
        
		if (property.lineObject != null)
		{
			linesManager.lines[property.lineNumber - 1].InstantLineActive(false);
		}
	}
	

}
