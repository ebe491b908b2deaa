/*
 * Builds one reel's column of symbol sprites. Init lays out the visible rows plus one extra slot
 * above and one below, each optionally backed by a background tile. The other methods address
 * slots by visible row, shifting by one to skip the top extra slot. SetSymbol and SwapSymbol
 * change what a slot shows, and SetScrollingSymbols places a separate pool of symbols beyond the
 * strip's top or bottom. Awake must run before Init, because Init reads the engine reference that
 * Awake stores.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Reel2DSymbolsStrip : MonoBehaviour
{
	/// <summary>
	/// Holds numberOfRows+2 entries: index 0 and the last index are the off-screen slots, and
	/// visible row r sits at index r+1.
	/// </summary>
	private	ReelSymbol[] symbols;
	private UISprite[] symbolBackgrounds;

	public Transform symbolsRoot;
	public Transform symbolBackgroundsRoot;
	[HideInInspector]
	public Reel reel;


	private AnimatedSwapReelSymbol[] symbolAnimatedSwap;
	private AnimatedSpinReelSymbol[] symbolAnimatedSpin;

	/// <summary>
	/// Used only by SetScrollingSymbols; it grows through PoolSymbols and is never shrunk, and
	/// surplus entries are deactivated instead.
	/// </summary>
	private List<ReelSymbol> scrollingSymbols = new List<ReelSymbol>();

	private SymbolColorSet symbolColorSet;
	private SlotsEngine slotsEngine;

	public void Awake()
	{
		symbolColorSet = FindObjectOfType(typeof(SymbolColorSet)) as SymbolColorSet;
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
	}

	public void Init(Reel parentReel)
	{
		reel = parentReel;
		float symbolScale = LevelManager.CurrentLevel.symbolScale;
		float symbolSpacing = LevelManager.CurrentLevel.symbolSpacing;
		symbols = new ReelSymbol[slotsEngine.machine.numberOfRows+2];
		// Entries stay null when the level has no background tile prefab, and every later use of
		// this array checks that prefab first.
		symbolBackgrounds = new UISprite[slotsEngine.machine.numberOfRows+2];
		symbolAnimatedSwap = new AnimatedSwapReelSymbol[slotsEngine.machine.numberOfRows+2];
		symbolAnimatedSpin = new AnimatedSpinReelSymbol[slotsEngine.machine.numberOfRows+2];

		for (int i = 0; i < symbols.Length; i++)
		{
			GameObject newSymbol = NGUITools.AddChild(symbolsRoot.gameObject, ReelsManager.Instance.reelSymbolPrefab.gameObject);
			symbols[i] = newSymbol.GetComponent<ReelSymbol>();
			if (!symbols[i]) {
				Debug.LogError("Reel2DSymbolsStrip - could not get ReelSymbol on symbol " + newSymbol.name + ". Reel: " + gameObject.name);
			}

			// Centres the column on the strip origin: with 3 rows there are 5 slots, so rowOffset
			// runs from -2 to 2 and slot 0 sits 2*symbolSpacing above centre.
			float rowOffset = (i - (symbols.Length - 1)/2f);
			if (reel == null) { Debug.LogError("reel is null", gameObject); }
			symbols[i].transform.localPosition = new Vector3(0, -symbolSpacing * rowOffset, 0) + reel.foregroundOffset;
			
			// put background tile behind each symbol
			if (LevelManager.CurrentLevel.backgroundTilePrefab) {
				newSymbol = NGUITools.AddChild (symbolBackgroundsRoot.gameObject, LevelManager.CurrentLevel.backgroundTilePrefab);
				symbolBackgrounds[i] = newSymbol.GetComponent<UISprite>();
				if (!symbolBackgrounds[i]) {
					Debug.LogError("Reel2DSymbolsStrip - could not get UI sprite on symbol BACKGROUND " + symbols[i].name + ". Reel: " + gameObject.name);
				}
				symbolBackgrounds[i].transform.localPosition = new Vector3(0, -symbolSpacing * rowOffset,0) + reel.backgroundOffset;
				symbolBackgrounds[i].gameObject.name = "s-BG" + i;
				symbolBackgrounds[i].depth = 100;
			}
				
			symbolAnimatedSwap[i] = symbols[i].GetComponent<AnimatedSwapReelSymbol>();
			symbolAnimatedSpin[i] = symbols[i].GetComponent<AnimatedSpinReelSymbol>();

			if (symbolAnimatedSwap[i]) {
				// Passing i-1 makes the top extra slot report row -1, and the visible rows count
				// from 0.
				symbolAnimatedSwap[i].SetupReelPos(parentReel.reelNumber, i - 1, false);
			}
		}
	}

	public ReelSymbol GetSymbolByIndex(int index)
	{
		return symbols[index];
	}

	public void SetSymbol(string spriteName, int position)
	{
		int rowIndex = position +1;
		gameObject.transform.localPosition = Vector3.zero;
		symbols[rowIndex].gameObject.name = "s" + rowIndex + "_" + spriteName;

		// For slot 2 the depth passed on is 207 for a line symbol and 212 otherwise, so line
		// symbols always get the lower depth.
		int layerDepth = (slotsEngine.machine.IsLineSymbol(spriteName) ? rowIndex + 5 : rowIndex + 10);
		symbols[rowIndex].SetSprite(spriteName, layerDepth + 200);

		if (LevelManager.CurrentLevel.backgroundTilePrefab) {
			symbolBackgrounds[rowIndex].transform.localScale = LevelManager.CurrentLevel.backgroundTilePrefab.transform.localScale;
			symbols[rowIndex].SetBackground(symbolBackgrounds[rowIndex].GetComponent<UISprite>());
			if (symbolColorSet) {
				symbolBackgrounds[rowIndex].color = symbolColorSet.GetColor(spriteName);
			}
		}
	}

	public void SetAlpha(float alpha)
	{
		for (int i = 0; i < symbols.Length; i++)
		{
			symbols[i].SetAlpha(alpha);
		}
	}

	public void FadeIn()
	{
		Debug.LogError("Fade In Called");
	}

	/// <summary>
	/// Acts only when WinBoxes is set to hide background symbols while highlighting; otherwise the
	/// call does nothing, and ShowSymbol follows the same rule.
	/// </summary>
	public void HideSymbol(int pos)
	{
		if (WinBoxes.Instance.hideBackgroundSymbolWhenHighlighting) {
			setSymbolActive(pos, false);
		}
	}

	public void ShowSymbol(int pos)
	{
		if (WinBoxes.Instance.hideBackgroundSymbolWhenHighlighting) {
			setSymbolActive(pos, true);
		}
	}

	/// <summary>
	/// Affects only the two off-screen slots and, when tiles exist, their backgrounds.
	/// </summary>
	public void SetPeripherierySymbolsVisible(bool state = true)
	{
		NGUITools.SetActive(symbols[0].gameObject, state);
		NGUITools.SetActive(symbols[symbols.Length-1].gameObject, state);

		if (LevelManager.CurrentLevel.backgroundTilePrefab != null) {
			NGUITools.SetActive(symbolBackgrounds[0].gameObject, state);
			NGUITools.SetActive(symbolBackgrounds[symbolBackgrounds.Length-1].gameObject, state);
		}
	}

	private void setSymbolActive(int pos, bool state)
	{
		NGUITools.SetActive(symbols[pos+1].gameObject, state);
	}


	/// <summary>
	/// If the slot has no swap animation component, an animated swap leaves the sprite unchanged.
	/// </summary>
	public void SwapSymbol(int pos, string to, bool animated)    //to = sprite name, not sprite id
	{
		if (animated == false) {
			symbols[pos+1].SetSprite(to);
		} else {
			if (symbolAnimatedSwap[pos+1]) {
				symbolAnimatedSwap[pos+1].Play(to);
			}
		}
	}

	public ReelSymbol[] getSymbols()
	{
		return symbols;
	}

	/// <summary>
	/// The sign of symbolsCount picks the side and its magnitude the count. With 3 rows, a count of
	/// 2 and offset 0, start is 3, so machine rows 4 and 5 are placed 3 and 4 spacings below
	/// centre. A count of -2 takes rows -2 and -3 and places them 3 and 4 spacings above centre.
	/// </summary>
	public void SetScrollingSymbols(int symbolsCount, int offset = 0)
	{
		int actualCount = Math.Abs(symbolsCount);
		int dir = Math.Sign(symbolsCount);
		PoolSymbols(actualCount);

		float distance = LevelManager.CurrentLevel.symbolSpacing;
		int start = (dir < 0 ? -1 : slotsEngine.machine.numberOfRows) + offset;
		// The halving uses integer division, so 3 rows and 4 rows both give 3 spacings.
		float shortenPos = - distance * ((slotsEngine.machine.numberOfRows + 3) / 2) * dir;
		for (int i = 0; i < scrollingSymbols.Count; i++)
		{
			if (i >= actualCount) {
				NGUITools.SetActive(scrollingSymbols[i].gameObject, false);
			} else {
				NGUITools.SetActive(scrollingSymbols[i].gameObject, true);
				string spritenName = slotsEngine.machine.GetSymbol(reel.reelNumber, start + i*dir + dir);
				scrollingSymbols[i].SetSprite(spritenName);
				float pos = i * -distance* dir + shortenPos;
				scrollingSymbols[i].transform.localPosition = new Vector3(0, pos, 0) + reel.foregroundOffset;
			}
		}
	}

	/// <summary>
	/// Only creates the symbols missing up to count, named by their pool index, and never removes
	/// any.
	/// </summary>
	public void PoolSymbols(int count)
	{
		if (count > scrollingSymbols.Count) {
			for (int i = scrollingSymbols.Count; i < count; i++)
			{
				GameObject newObject = NGUITools.AddChild(symbolsRoot.gameObject, ReelsManager.Instance.reelSymbolPrefab.gameObject);
				newObject.name = "scrollingSymbol " + i;
				var symbol = newObject.GetComponent<ReelSymbol>();
				scrollingSymbols.Add(symbol);
			}
		}
	}

}
