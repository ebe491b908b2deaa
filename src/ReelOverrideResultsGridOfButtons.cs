/*
 * Builds the reel-override cheat grid: one symbol picker per reel, plus checkboxes that write
 * straight into SlotsEngine debug flags, Economy.keyDropRate and PlayerScore.forceFastExp. Start
 * wires the checkbox clicks, copies the engine's current flags into the boxes, creates the
 * pickers, then loads the symbols saved for this level. Once loading has finished and the first
 * numberOfReels notifications have passed, each picker change rebuilds debugFixedResults from the
 * pickers, turns forced results on, and saves the picks to PlayerPrefsX under a key that includes
 * the current level name.
 */
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class ReelOverrideResultsGridOfButtons : MonoBehaviour
{
	public SetPopupListChoicesToAvailableSymbols buttonPrefab;
	[SerializeField] UICheckbox cheatEnabledCheckbox;
	[SerializeField] UICheckbox debugForceFreespin;	
	[SerializeField] UICheckbox debugForceMinigame;	
	[SerializeField] UICheckbox debugForceScatter;
	[SerializeField] UICheckbox debugForceJackpot;
	[SerializeField] UILabel debugForceFreespinLabel;
	[SerializeField] UILabel debugForceMinigameLabel;
	[SerializeField] UILabel debugForceScatterLabel;
	[SerializeField] UILabel debugForceJackpotLabel;	
	[SerializeField] UICheckbox debugForcePowerup;
	[SerializeField] UICheckbox debugForceKey;
	[SerializeField] UICheckbox debugForceBibleJackpot;
	[SerializeField] UICheckbox earnFastExperience;
	[SerializeField] UICheckbox getBigWins;
	[SerializeField] UICheckbox forceRubies;
	[SerializeField] UICheckbox debugShowAllSymbols;

	private SetPopupListChoicesToAvailableSymbols[] buttons;
	/// <summary>
	/// Counts OnPopupChanged calls after loading; the first numberOfReels of them return early.
	/// </summary>
	int initialized;
	bool loaded;
	/// <summary>
	/// -1 marks that the original rate has not been captured yet.
	/// </summary>
	int originalKeyDropRate = -1;
	float originalBibleJackpotChance = -1;
	
	// Use this for initialization
	void Start()
	{
		// Sized from the machine's reel count, and indexed by reel in the loops below and in the
		// save and load methods.
		buttons = new SetPopupListChoicesToAvailableSymbols[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];

		UIEventListener.Get(debugForceFreespin.gameObject).onClick += OnForceFreespinClicked;		
		UIEventListener.Get(debugForceMinigame.gameObject).onClick += OnForceMinigameClicked;		
		UIEventListener.Get(debugForceScatter.gameObject).onClick += OnForceScatterClicked;
		UIEventListener.Get(debugForceJackpot.gameObject).onClick += OnForceJackpotClicked;
		UIEventListener.Get(debugForceKey.gameObject).onClick += OnForceKeyClicked;
		UIEventListener.Get(earnFastExperience.gameObject).onClick += OnEarnFastExperienceClicked;
		// getBigWins and forceRubies are wired only when assigned; the other checkboxes must be
		// assigned, or Start throws when it reads their gameObject.
		if(getBigWins)
			UIEventListener.Get(getBigWins.gameObject).onClick += OnGetBigWinsClicked;
		if(forceRubies)
			UIEventListener.Get(forceRubies.gameObject).onClick += OnForceRubiesClicked;

		UIEventListener.Get(debugShowAllSymbols.gameObject).onClick += OnShowAllSymbolsClicked;	
		
		debugShowAllSymbols.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugShowAllSymbols;
		debugForceFreespin.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFreespin;
		debugForceMinigame.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceMinigame;
		debugForceScatter.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceScatter;
		debugForceJackpot.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceJackpot;

		UIEventListener.Get(cheatEnabledCheckbox.gameObject).onClick += OnCheatEnabledCheckboxClicked;
		// This shows debugForceFixed, and LoadFixedResults at the end of Start sets the box from
		// the same engine flag again.
		cheatEnabledCheckbox.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFixed;			

				
		for (int i = 0; i < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels; i++)
		{
			GameObject newItem = NGUITools.AddChild(gameObject, buttonPrefab.gameObject);
			buttons[i] = newItem.GetComponent<SetPopupListChoicesToAvailableSymbols>();
			// Setup makes each picker send OnPopupChanged to this object on every click.
			buttons[i].Setup(gameObject);
			
			buttons[i].name = "reel" + i;
		}
		
		if(debugForceFreespinLabel != null && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinSymbolInfo != null)
			debugForceFreespinLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.freespinSymbolInfo;
		if(debugForceMinigameLabel != null && MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameSymbolInfo != null)
			debugForceMinigameLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.minigameSymbolInfo;
		
		
		gameObject.GetComponent<UIGrid>().Reposition();
		// Must run after the pickers exist, since it calls SetSymbol on each; a picker whose own
		// Start has not run yet caches the symbol until it does.
		LoadFixedResults();
	}
	
	void OnPopupChanged()
	{
		if(!loaded)
			return;
		
		initialized ++;
		
		// With 5 reels, the sixth call is the first to get past here.
		if(initialized <= MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels)
			return;
		
		// SetFixedResults feeds the engine, and SaveFixedResults builds the same array again
		// separately for storage.
		SetFixedResults();
		cheatEnabledCheckbox.isChecked = true;
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFixed = true;	
		SaveFixedResults();
	}
	
	void SetFixedResults()
	{
		string[] results = new string[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < results.Length; i ++)
		{
			results[i] = buttons[i].GetSymbol();
		}
		
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugFixedResults = results;		
	}
	
	void SaveFixedResults()
	{
		string[] results = new string[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < results.Length; i ++)
		{
			results[i] = buttons[i].GetSymbol();
		}
		
		// The key includes the level name, so each level keeps its own picks.
		PlayerPrefsX.SetStringArray("fixedResults_" + LevelManager.currentLevelName, results);
	}	
	
	void LoadFixedResults()
	{
		// When nothing is stored, PlayerPrefsX gives numberOfReels entries of "07".
		string[] loadResults = PlayerPrefsX.GetStringArray("fixedResults_" + LevelManager.currentLevelName, "07", MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels);
		
		
		for (int i = 0; i < loadResults.Length; i ++)
		{
			buttons[i].SetSymbol(loadResults[i]);
		}
		// From here on, picker clicks count towards OnPopupChanged.
		loaded = true;
		cheatEnabledCheckbox.isChecked = MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFixed;
	}
	
	void OnCheatEnabledCheckboxClicked(GameObject sender)
	{
		// Unchecking stops forced results, but the current picks are copied into debugFixedResults
		// either way.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFixed = cheatEnabledCheckbox.isChecked;
		SetFixedResults();
	}
	
	void OnForceFreespinClicked(GameObject sender)
	{
		// Each of these handlers copies its checkbox's state into one matching flag.
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceFreespin = debugForceFreespin.isChecked;
	}
	
	void OnForceMinigameClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceMinigame = debugForceMinigame.isChecked;
	}
	
	void OnForceScatterClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceScatter = debugForceScatter.isChecked;
	}
	
	void OnForceJackpotClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceJackpot = debugForceJackpot.isChecked;
	}

	void OnForceKeyClicked(GameObject sender)
	{
		// Remembers the real drop rate on the first click, so unchecking restores it while
		// checking sets 1000.
		if(originalKeyDropRate == -1)
			originalKeyDropRate = Economy.keyDropRate;
		
		Economy.keyDropRate = debugForceKey.isChecked ? 1000 : originalKeyDropRate;
	}

	void OnEarnFastExperienceClicked(GameObject sender)
	{
		PlayerScore.Instance.forceFastExp = earnFastExperience.isChecked;
	}

	void OnGetBigWinsClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugGetBigWins = getBigWins.isChecked;
	}

	void OnForceRubiesClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugForceRubies = forceRubies.isChecked;
	}	

	void OnShowAllSymbolsClicked(GameObject sender)
	{
		MonoSingletonSelfGenerating<SlotsEngine>.Instance.debugShowAllSymbols = debugShowAllSymbols.isChecked;
	}
}
