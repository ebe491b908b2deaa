/*
 * Runs a pick-a-chest bonus round for the current slot machine. On enable it caches the engine's
 * machine cast to each of four machine types, schedules the start sound, and builds three chest
 * grids for prize, spin count and multiplier. Each grid holds the machine's "other" values plus
 * one chest for the player's own value. The prize pick comes first, and RevealPrizeChest then
 * advances by mode: to multipliers for Knight, to spins (then multipliers) for Pyramid, or
 * straight to completion for Atlantis and Chicken. Once both the prize and multiplier flags are
 * set, the window reports to FreeSpinUI and closes after 1.5 seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIBattleArena : MonoBehaviour {

	#region Variables

	/// <summary>
	/// Picked from the machine type in SetMode. Any unlisted machine type falls back to KNIGHTS.
	/// </summary>
	public enum E_MODE {
		KNIGHTS,
		PYRAMID,
		ATLANTIS,
		CHICKEN,
	}
	
	E_MODE arenaMode;
	
	static UIBattleArena instance = null;

	/// <summary>
	/// Searched for with FindObjectOfType on first access and then cached. If none exists, every
	/// access searches again.
	/// </summary>
	public static UIBattleArena Instance
	{
		get
		{
			if(instance == null) {
				instance = (UIBattleArena)FindObjectOfType(typeof(UIBattleArena));
			}
			return instance;
		}
	}
	
	public GameObject prizeGroup;
	public GameObject oddsGroup;
	public GameObject spinGroup;
	
	public GameObject arenaChestPrefab;
	
	public GameObject arenaMultiplierPrefab;
	public GameObject arenaSpinsPrefab;
	public UICenterableGrid oddsGrid;
	public UICenterableGrid prizeGrid;
	public UICenterableGrid spinGrid;
	
	public UILabel multiplierWonLabel;
	public GameObject multiplierTallyGroup;
	public UILabel bonusWonLabel;
	public GameObject bonusTallyGroup;
	public UILabel spinsWonLabel;
	public GameObject spinsTallyGroup;
	public UIGridPlus tallyGroup_Grid;
	
	public Color disableColor = Color.gray;
	
	/// <summary>
	/// X position the three tally groups are reset to in Initialize. Their Y and Z stay unchanged.
	/// </summary>
	public float xStartValue = 0;
	
	/// <summary>
	/// -1 means no chest chosen yet. The Set*Values methods compare chest indices against these to
	/// decide which chest shows the player's own value.
	/// </summary>
	int prizeSelected = -1;
	int multiSelected = -1;
	int spinSelected = -1;
	
	/// <summary>
	/// OnComplete closes the window only when both flags are true.
	/// </summary>
	bool oddSelectionMade = false;
	bool prizeSelectionMade = false;
	
	public AudioClip startSound;
	
	public EasyFontTextMesh titleText;
	public EasyFontTextMesh glowTitleText;
	
	SlotsEngine slotsEngine;
	KnightSlotMachine knightMachine;
	PyramidSlotMachine pyramidMachine;
	AtlantisSlotMachine atlantisMachine;
	ChickenSlotMachine chickenMachine;
	
	public List<UIArenaChest> prizeChests = new List<UIArenaChest>();
	public List<UIArenaChest> oddsChests = new List<UIArenaChest>();
	public List<UIArenaChest> spinChests = new List<UIArenaChest>();
	
	#endregion

	#region Functions

	/// <summary>
	/// Casting with "as" leaves every machine field except the one for the running machine null.
	/// The value getters therefore read only the field that matches arenaMode.
	/// </summary>
	void OnEnable() {
		slotsEngine = SlotsEngine.Instance;
		knightMachine = slotsEngine.machine as KnightSlotMachine;
		pyramidMachine = slotsEngine.machine as PyramidSlotMachine;
		atlantisMachine = slotsEngine.machine as AtlantisSlotMachine;
		chickenMachine = slotsEngine.machine as ChickenSlotMachine;
		
		// Clears any SwitchToOdds, SwitchToSpins, CloseWindow or start-sound call still pending
		// from a previous round before rebuilding.
		CancelInvoke();
		Invoke("PlayStartSound", .2f);
		Initialize();
	}
	
	/// <summary>
	/// Sets up the bonus game by initializing necessary variables and calculating the bonus
	/// prizes.
	/// </summary>
	void Initialize() {
		// arenaMode must be set before the grids are built, because the GetOther* methods and
		// MaxPerLine* properties all branch on it.
		arenaMode = SetMode(slotsEngine.machine.type);
	
		/// Record the bonus games prize.
		prizeSelected = -1; // -1 Means we haven't selected a chest yet.

		// Creat all kinds of chest
		CreatePrizeButtons(GetOtherBonusPrizes().Length+1, prizeGrid.gameObject, prizeChests, arenaChestPrefab);
        // The prize grid gets one chest more than there are other prizes, for the player's own
        // prize. Four other prizes give five chests.
        PrepareChests(prizeChests, UIArenaChest.ArenaChestType.PRIZE);
        
		prizeGrid.maxPerLine = MaxPerLineForPrize;
		prizeGrid.Reposition();
		
		spinSelected = -1;
		// Outside Pyramid mode GetOtherSpinCounts returns an empty int[3], so four spin chests are
		// still built. The spin group is only shown through SwitchToSpins, which is reached only
		// from Pyramid.
		CreatePrizeButtons(	GetOtherSpinCounts().Length+1, spinGrid.gameObject, spinChests, arenaSpinsPrefab);
        PrepareChests(spinChests, UIArenaChest.ArenaChestType.SPIN);

		spinGrid.maxPerLine = MaxPerLineForSpin;
		spinGrid.Reposition();
		
		multiSelected =  -1;
		multiplierWonLabel.text = string.Empty;
	
		// Atlantis and Chicken have no multiplier arrays, so the zeroed int[4] fallback yields
		// five chests.
		CreatePrizeButtons(GetOtherBonusMultis().Length+1, oddsGrid.gameObject, oddsChests, arenaMultiplierPrefab);
		PrepareChests(oddsChests, UIArenaChest.ArenaChestType.ODDS);
		oddsGrid.maxPerLine = MaxPerLineForMultiplier;
		oddsGrid.Reposition();
		
		prizeSelectionMade = false;
		oddSelectionMade = false;
		
		//Enable Prize group
		NGUITools.SetActive(prizeGroup, true);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, false);		
		
		titleText.Text = glowTitleText.Text = Localization.Localize("pickYourBonusPrize", "PICK YOUR BONUS PRIZE", false);

		bonusTallyGroup.SetActive(false);
		
		multiplierTallyGroup.SetActive(false);
		
		spinsTallyGroup.SetActive(false);

		// The tally groups are hidden and moved back to xStartValue. Each reveal switches its
		// group on again.
		bonusTallyGroup.transform.localPosition = new Vector3(xStartValue, bonusTallyGroup.transform.localPosition.y, bonusTallyGroup.transform.localPosition.z);
		multiplierTallyGroup.transform.localPosition = new Vector3(xStartValue, multiplierTallyGroup.transform.localPosition.y, multiplierTallyGroup.transform.localPosition.z);
		spinsTallyGroup.transform.localPosition = new Vector3(xStartValue, spinsTallyGroup.transform.localPosition.y, spinsTallyGroup.transform.localPosition.z);
	}
		
    void CreatePrizeButtons(int count, GameObject group, List<UIArenaChest> list, GameObject basePrefab) {
		// If the list already holds count chests from an earlier round, they are reused as they
		// are. Otherwise count new chests are appended to the list.
		if (list.Count == count) return;
		
		for (int i = 0; i < count; i ++) {
			// add the chest pick button
			GameObject button = NGUITools.AddChild(group, basePrefab);
			UIArenaChest chest = button.GetComponent<UIArenaChest>();
			list.Add(chest);
		}
        basePrefab.SetActive(false);
	}
    
    /// <summary>
    /// Puts every chest back in the unopened state: sprite shown, number hidden, collider on. Each
    /// chest is then handed its list index and group type through SetButton.
    /// </summary>
    void PrepareChests(List<UIArenaChest> list, UIArenaChest.ArenaChestType type) {
        for (int i = 0; i < list.Count; ++i) {
			list[i].numberLabel.color = Color.white;
			NGUITools.SetActive(list[i].chestSprite.gameObject, true);
			NGUITools.SetActive(list[i].numberLabel.gameObject, false);
		
            list[i].buttonCollider.enabled = true;
			// set button behavior
            list[i].SetButton(type, i);
		}
    }
	
	E_MODE SetMode(SlotMachine.MachineType reelSet)
	{
		switch(reelSet)
		{
			case SlotMachine.MachineType.Knight:
				return E_MODE.KNIGHTS;
			case SlotMachine.MachineType.Pyramid:
				return E_MODE.PYRAMID;
			case SlotMachine.MachineType.AtlantisCity:
				return E_MODE.ATLANTIS;
			case SlotMachine.MachineType.Chicken:
				return E_MODE.CHICKEN;
			default:
				return E_MODE.KNIGHTS;
		}
	}
		
	/// <summary>
	/// Called after every reveal. For Knight the prize reveal alone leaves oddSelectionMade false,
	/// so only the later multiplier reveal schedules the close.
	/// </summary>
	void OnComplete() {
		if (prizeSelectionMade && oddSelectionMade) {
			Invoke("CloseWindow", 1.5f);
		}
		
	}
	
	/// <summary>
	/// Reports the finished round to FreeSpinUI and then deactivates this window. Showing it again
	/// runs OnEnable and a fresh Initialize.
	/// </summary>
	void CloseWindow() {
		FreeSpinUI.Instance.SubmitBattleArena();
		NGUITools.SetActive(base.gameObject, false);
		
	}

	
	// Number of chests in one line
	int MaxPerLineForSpin{
		get{
			switch(arenaMode){
				case E_MODE.PYRAMID:
					return 0;
			}
			
			return 0;
		}
	}
	
	int MaxPerLineForPrize{
		// Only Pyramid lays out prize chests three per line. Every other mode returns 0.
		get{
			switch(arenaMode){
				case E_MODE.KNIGHTS:
					return 0;
				case E_MODE.PYRAMID:
					return 3;
				case E_MODE.ATLANTIS:
					return 0;
				case E_MODE.CHICKEN:
					return 0;
			}
			
			return 0;
		}
	}
	
	int MaxPerLineForMultiplier{
		get{
			switch(arenaMode){
				case E_MODE.KNIGHTS:
					return 0;
				case E_MODE.PYRAMID:
					return 0;
			}
			
			return 0;
		}				
	}
	/// <summary>
	/// Gets the bonus prize value.
	/// </summary>
	/// <returns>decimal.</returns>
	decimal GetBonusPrize() {
		// Chicken reads bonusPrize and the other modes read freegamePrize. Each branch relies on
		// the cast field for the current mode being non-null.
		switch(arenaMode)
		{
		case E_MODE.KNIGHTS:
			return knightMachine.freegamePrize;
		case E_MODE.PYRAMID:
			return pyramidMachine.freegamePrize;
		case E_MODE.ATLANTIS:
			return atlantisMachine.freegamePrize;
		case E_MODE.CHICKEN:
			return chickenMachine.bonusPrize;
		}
		
		return 0;
	}
	
	decimal[] GetOtherBonusPrizes() {
		// If the mode's machine field is null, a zeroed four-element array is returned.
		decimal[] result = new decimal[4];
		switch(arenaMode)
		{
		case E_MODE.KNIGHTS:
			if (knightMachine != null) {
				result = knightMachine.freegameOtherPrizes;
			}
			break;
		case E_MODE.PYRAMID:
			if (pyramidMachine != null) {
				result = pyramidMachine.freegameOtherPrizes;
			}
			break;
		case E_MODE.ATLANTIS:
			if (atlantisMachine != null) {
				result = atlantisMachine.freegameOtherPrizes;
			}
			break;
		case E_MODE.CHICKEN:
			if (chickenMachine != null) {
				result = chickenMachine.bonusOtherPrizes;
			}
			break;
		}
		return result;
	}
	
	/// <summary>
	/// Sets the prize values.
	/// </summary>
	void SetPrizeValues() {
		decimal[] otherPrizes = GetOtherBonusPrizes();
		
		int count = 0;
		// count advances only on chests that were not picked, so the other prizes fill the
		// remaining chests in order. With five chests and prizeSelected 2, chests 0, 1, 3 and 4
		// get otherPrizes[0..3] and chest 2 gets GetBonusPrize.
		for (int i = 0; i < prizeChests.Count; ++i) {
			if (i!=prizeSelected) {
				// Other chest
				prizeChests[i].numberLabel.text = otherPrizes[count].ToString(Game.numberFormatInt);
				count ++;
				
			}
			else {
				// Player's chest
				prizeChests[i].numberLabel.text = GetBonusPrize().ToString(Game.numberFormatInt);
				
			}
		}
		
		// The tally label shows the prize in abbreviated form rather than as the full integer text
		// on the chest.
		bonusWonLabel.text = MetricSystem.Abbreviate(GetBonusPrize(), 3, true, false, 1000m);
	}

	/// <summary>
	/// Only Knight and Pyramid have a multiplier. Every other mode returns 0.
	/// </summary>
	decimal GetBonusMulti() {
		switch(arenaMode)
		{
		case E_MODE.KNIGHTS:
			return (decimal)knightMachine.colosseumMult;
		case E_MODE.PYRAMID:
			return (decimal)pyramidMachine.freegameMult;
		}
		
		return 0;
	}
	
	int[] GetOtherBonusMultis() {
		switch(arenaMode)
		{
		case E_MODE.KNIGHTS:
			return knightMachine.colosseumOtherMults;
		case E_MODE.PYRAMID:
			return pyramidMachine.freegameOtherMults;
		}
		
		return new int[4];
	}
	/// <summary>
	/// Sets the multiplyer values.
	/// </summary>
	void SetMultiValues() {
		int[] otherMults = GetOtherBonusMultis();
		
		int count = 0;
		// Same fill walk as SetPrizeValues: multiSelected gets the player's multiplier and the
		// rest take otherMults in order, each with an "x" prefix.
		for (int i = 0; i < oddsChests.Count; ++i) {
			if (i!=multiSelected) {
				oddsChests[i].numberLabel.text =  "x" + otherMults[count].ToString();
				count ++;
			}
			else {
				oddsChests[i].numberLabel.text = "x" + GetBonusMulti();
			}
		}
		
		// The chosen multiplier is also pushed into FreeSpinUI's status bar through the localized
		// payout format.
		FreeSpinUI.Instance.freeSpinStatusBar.oddsLabel.text = string.Format(Localization.Localize("payout_multiplier", "Payouts [ff0000]x{0}", false), GetBonusMulti());
		multiplierWonLabel.text = GetBonusMulti().ToString();
	}
	
	/// <summary>
	/// Gets the spin count.
	/// </summary>
	int GetSpinCount() {
		// Only Pyramid has a spin count. Every other mode returns 0.
		switch(arenaMode){
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameSpins;
		}
		
		return 0;
	}

	int[] GetOtherSpinCounts() {
		switch(arenaMode){
			case E_MODE.PYRAMID:
				return pyramidMachine.freegameOtherSpins;
		}
		
		return new int[3];
	}
	
	void SetSpinValues() {
		int[] otherSpins = GetOtherSpinCounts();	
		int count = 0;
		// Same fill walk as SetPrizeValues, indexed by spinSelected.
		for (int i = 0; i < spinChests.Count; ++i) {
			if (i!=spinSelected) {
				spinChests[i].numberLabel.text = otherSpins[count].ToString();
				count ++;
			}
			else {
				spinChests[i].numberLabel.text = GetSpinCount().ToString();
			}
		}
	}
	
	/// <summary>
	/// Activates button colliders.
	/// </summary>
	/// <param name="isActive">Bool</param>
	void ActivateColliders(List<UIArenaChest> chest, bool isActive) {
		// Called with false right after a pick, so no further chest in that group can be clicked.
		for (int i =0; i<chest.Count; i ++) {
			chest[i].buttonCollider.enabled = isActive;
		}
	}
	
	/// <summary>
	/// Switches panels to the odds panel.
	/// </summary>
	void SwitchToOdds() {
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, true);
		NGUITools.SetActive(spinGroup, false);
		
		titleText.Text = glowTitleText.Text = Localization.Localize("pick_multiplier", "PICK MULTIPLIER", false);		
	}
	
	void SwitchToSpins() {
		NGUITools.SetActive(prizeGroup, false);
		NGUITools.SetActive(oddsGroup, false);
		NGUITools.SetActive(spinGroup, true);
		
		titleText.Text = glowTitleText.Text = Localization.Localize("pick_spins", "PICK NUMBER OF SPINS", false);
	}

	/// <summary>
	/// Values are written into all chests before the picked chest is flipped, so the revealed label
	/// already holds the prize.
	/// </summary>
	public void RevealPrizeChest(int index) {
		prizeSelected = index;
		prizeSelectionMade = true;

		ActivateColliders(prizeChests, false);
		
		SetPrizeValues();

		NGUITools.SetActive(prizeChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(prizeChests[index].numberLabel.gameObject, true);
		
		bonusWonLabel.enabled = true;
		bonusTallyGroup.SetActive(true);
		
		// Asks the tally grid to lay itself out again now that another tally group is visible.
		tallyGroup_Grid.repositionNow = true;
		
		switch(arenaMode)
		{
		case E_MODE.KNIGHTS:
			Invoke("SwitchToOdds", 1.5f);
			break;
		case E_MODE.PYRAMID:
			Invoke("SwitchToSpins", 1.5f);
			break;
		case E_MODE.ATLANTIS:
			// Atlantis and Chicken have no multiplier step, so setting the flag here lets the
			// OnComplete call below schedule the close at once.
			oddSelectionMade = true;
			break;
		case E_MODE.CHICKEN:
			oddSelectionMade = true;
			break;
		}
		
		OnComplete();
		
	}
	
	/// <summary>
	/// Last pick for Knight and Pyramid. Setting oddSelectionMade makes OnComplete schedule the
	/// close.
	/// </summary>
	public void RevealOddsChest(int index) {
		multiSelected= index;

		ActivateColliders(oddsChests, false);
		
		SetMultiValues();
		NGUITools.SetActive(oddsChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(oddsChests[index].numberLabel.gameObject, true);
		
		oddSelectionMade = true;
		
		multiplierWonLabel.enabled = true;		
		multiplierTallyGroup.SetActive(true);

		tallyGroup_Grid.repositionNow = true;
		
		OnComplete();
		
	}
	
	/// <summary>
	/// Reached only in Pyramid mode. It sets no completion flag and always moves on to the
	/// multiplier grid after 1.5 seconds.
	/// </summary>
	public void RevealSpinChests(int index) {
		
		spinSelected= index;

		ActivateColliders(spinChests, false);
		
		SetSpinValues();
		NGUITools.SetActive(spinChests[index].chestSprite.gameObject, false);
		NGUITools.SetActive(spinChests[index].numberLabel.gameObject, true);
		
		Invoke("SwitchToOdds", 1.5f);
		
		// Copies the revealed chest text so the spins tally matches the chest exactly.
		spinsWonLabel.text = spinChests[index].numberLabel.text;
		spinsWonLabel.enabled = true;
		spinsTallyGroup.SetActive(true);
		
		tallyGroup_Grid.repositionNow = true;
		
	}


	/// <summary>
	/// Invoked 0.2 seconds after OnEnable.
	/// </summary>
	void PlayStartSound() {
		SoundManager.PlaySFX( startSound, false, 0f, float.MaxValue, float.MaxValue, Vector3.zero, null, SoundDuckingSetting.DoNotDuck, 0f, 1f);
	}

	#endregion

}
