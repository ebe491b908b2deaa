/*
 * Holds mostly static game-wide state that outlives any one Game instance: number formats,
 * per-game switches, a simulated tournament, average-bet selection, jackpot tiers with a highest
 * tier kept in PlayerPrefs, and two nested side games. Awake sets formats and records the loaded
 * scene. Start caches the SlotsEngine and, when tournamentMode was already set, builds the
 * tournament field and starts it. Each playedTournamentSpin call then advances the simulated
 * opponents, and the zero-spins call pays out and saves history. Because the fields are static,
 * values such as tournamentMode and tournamentBuyin must be set before the scene's Start runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Game : MonoBehaviour
{
	/// <summary>
	/// mainMenu through other are 0 to 3; MainMenu and slots reuse the values of mainMenu and game,
	/// so they compare equal to them.
	/// </summary>
	public enum GameScenes
	{
		mainMenu,
		game,
		clubs,
		other,
		MainMenu = mainMenu,
		slots = game
	}

	public static class Scene { public const GameScenes LobbyBgMap = GameScenes.mainMenu; }
	public static class Scenes { public const GameScenes pickgame = GameScenes.mainMenu; }
	public static class SceneTypes { public const GameScenes MainMenuScene = GameScenes.mainMenu; }
	
	/// <summary>
	/// PlayerPrefs key under which HighestJackpotLevelIndex keeps its value.
	/// </summary>
	private const string highestJackpotLevelKey = "highest_jackpot_level";
	
	public static string lastSceneLoaded = null;
	public static bool playing_miniGame = false;
	public static int double_xp_spins = 0;
	public static string numberFormat = "#,##0.00";
	public static string numberFormatInt = "#,##0";
	public static ProgressiveJackpot currentJackpot = null;
	public static System.Random rand = new System.Random();
	
	private SlotsEngine slotsEngine;
	
	public static GameScenes currentScene;
	public static string levelName;
	
	public static bool tournamentMode = false;
	public static bool wasPlayingTournamentMode = false;
	public static int tournamentSpins = 0;
	private static string tournamentName = string.Empty;
	public static int tournamentTotalPlayers = 100;
	/// <summary>
	/// Id -1 marks the human player; opponents get ids 0 to 98, and playedTournamentSpin skips
	/// entries with a negative id.
	/// </summary>
	public static TourneyPlayer tournamentPlayer = new TourneyPlayer(-1, 0);
	private static List<TourneyPlayer> tournamentPlayers = new List<TourneyPlayer>();
	/// <summary>
	/// Payout multiple of the buy-in by finishing index: index 0 gets 25, 1 gets 15, 2–3 get 11,
	/// 4–9 get 3, and 10–39 get 0.25. Index 40 and beyond pays nothing.
	/// </summary>
	public static decimal[] tournamentPayoutMults = {
		25m,
		15m,
		11m, 11m,
		3m, 3m, 3m, 3m, 3m, 3m,
		0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
		0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
		0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m, 0.25m,
	};
	/// <summary>
	/// Experience multiple of the buy-in with the same 40-slot layout; indexes past the table fall
	/// back to 1× in getTournamentExp.
	/// </summary>
	public static decimal[] tournamentExpMults = {
		5m,
		4m,
		3m, 3m,
		2m, 2m, 2m, 2m, 2m, 2m,
		1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m,
		1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m,
		1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m, 1.5m,
	};
	/// <summary>
	/// Rank index from which opponents are held back from passing the player. Static initializers
	/// run in order, so this starts at 100.
	/// </summary>
	private static int tournamentMinPlace = tournamentTotalPlayers;
	private static TournamentHUD tournamentBoard = null;
	public static decimal tournamentBuyin = 0;
	
	[SerializeField] private JackpotLevelConfig jackpotLevelConfig;

	/// <summary>
	/// Gives 5 spins, or 10 while the extra_bonus_spins special is active, and 0 for the four
	/// listed games.
	/// </summary>
	public static int numberOfBonusSpins 
	{
		get 
		{
			int multiMultiplier = SpecialsManager.IsActive(SpecialsManager.extra_bonus_spins) ? 2 : 1;
			if (SlotsApp.game == GlobalGameNames.GameNames.Plutus || SlotsApp.game == GlobalGameNames.GameNames.gnomeGardens ||
			SlotsApp.game == GlobalGameNames.GameNames.CanYouDigIt || SlotsApp.game == GlobalGameNames.GameNames.colossalPlunder) 
			{
				return 0;
			}
			return 5 * multiMultiplier;
		}
	}
	
	/// <summary>
	/// Returns false for the seven listed games and true for every other game.
	/// </summary>
	public static bool useMetricDisplay
	{
		get
		{
			if (SlotsApp.game == GlobalGameNames.GameNames.shrapnelTemp)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.Sheikh)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.PhotoshootTemp)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.fortuneIslandTemp)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.PandaGoesToTown)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.PlutusTemp)
			{
				return false;
			}
			else if (SlotsApp.game == GlobalGameNames.GameNames.Plutus)
			{
				return false;
			}
			
			return true;
		}
	}

	////////
	//Awake
	////////
	public void Awake()
	{
		if (SlotsApp.game == GlobalGameNames.GameNames.Sheikh)
		{
			numberFormat = "#,##0";
		}
		else if (SlotsApp.game == GlobalGameNames.GameNames.gnomeGardens)
		{
			numberFormat = "#,##0";
		}
		
		// Recorded before anything else uses it.
		lastSceneLoaded = Application.loadedLevelName;
		levelName = LevelManager.currentLevelName;
		
		GameColorTheme.LoadGameColorTheme(SlotsApp.game.ToString());
		
		LoadingDialogPlugin.hide();
		
		// Only logs the error; startup continues.
		if (Monolith.Instance == null)
			Debug.LogError("Error with monolith");
	}
	
	public void Start()
	{
		slotsEngine = MonoSingletonSelfGenerating<SlotsEngine>.Instance;
		
		// tournamentBoard is assigned before initTournamentSystem because updateTourneyTable
		// returns early while the board is null.
		if (tournamentMode && TournamentManager.Instance != null)
		{
			tournamentBoard = TournamentManager.Instance.tournamentHUD.GetComponent<TournamentHUD>();
			initTournamentSystem();
		}
	}
	
	public void OnLevelWasLoaded()
	{
		
		DetectCurrentScene();
	}
	
	void OnDestroy()
	{
		// Clears any pending double-up stake so DubZilch.draw, which returns early on 0, can't
		// carry it into the next Game instance.
		DubZilch.last_awarded_amount = 0;
	}
	
	/// <summary>
	/// Tests are case-insensitive and run in order, so a name containing both "mainmenu" and "game"
	/// counts as mainMenu. A name matching none leaves currentScene unchanged, yet the notification
	/// is still posted.
	/// </summary>
	void DetectCurrentScene()
	{
		if (Application.loadedLevelName.ToLower().Contains("mainmenu"))
		{
			currentScene = GameScenes.mainMenu;
		}
		else if (Application.loadedLevelName.ToLower().Contains("game"))
		{
			currentScene = GameScenes.game;
		}
		else if (Application.loadedLevelName.ToLower().Contains("clubs"))
		{
			currentScene = GameScenes.clubs;
		}
		
		NotificationCenter.DefaultCenter.PostNotification(this, "OnCurrentSceneDetected");
	}
	
	/// <summary>
	/// Listeners are notified first, then the engine's autospin is switched on, then the change is
	/// tracked. StopAutoSpin mirrors this order.
	/// </summary>
	public static void StartAutoSpin()
	{
		NotificationCenter.DefaultCenter.PostNotification(null, "OnAutoSpinStart");
		SlotsEngine.Instance.PlayerToggleAutospinButton(true);
		TrackAutoSpin(true);
	}
	
	public static void TrackAutoSpin(bool started)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		parameters.Add("missionName", LevelManager.CurrentLevel.levelName);
		parameters.Add("autoSpinState", started ? "ENABLED" : "DISABLED");
	}
	
	public static void StopAutoSpin()
	{
		NotificationCenter.DefaultCenter.PostNotification(null, "OnAutoSpinEnd");
		SlotsEngine.Instance.PlayerToggleAutospinButton(false);
		TrackAutoSpin(false);
	}
	
	/// <summary>
	/// Uses the bet at index 0; without percentage bets it is divided by the machine price, e.g. a
	/// bet of 50 on a price of 25 gives 2. numberOfBonusSpins may be 0 for some games.
	/// </summary>
	public static void InitBonusSpins()
	{
		decimal bet = Economy.getBet(0);
		if (!Economy.usingPercentageBets)
			bet /= SlotsEngine.Instance.machinePrice;
		
		SlotsEngine.Instance.ActivateBonusSpins(numberOfBonusSpins, bet);
	}
	
	/// <summary>
	/// Rebuilds a field of tournamentTotalPlayers entries, the player first and then opponents with
	/// ids 0 to 98, all starting at score 0.
	/// </summary>
	private static void initTournamentSystem()
	{
		tournamentPlayers.Clear();
		tournamentPlayers.Add(tournamentPlayer);
		
		for (int i = 0; i < tournamentTotalPlayers-1; ++i)
		{
			tournamentPlayers.Add(new TourneyPlayer(i, 0));
		}
		
		activateTourneyWithCurrentLevel();
	}
	
	public static void activateTourneyWithCurrentLevel()
	{
		activateTournamentMode(Localization.Localize(LevelManager.currentLevelName));
	}
	
	/// <summary>
	/// Every call resets the run to 40 spins and zeroes all scores; a null name becomes
	/// "Tournament".
	/// </summary>
	public static void activateTournamentMode(string name) {
		Debug.Log("activateTournamentMode");
		TournamentManager.Instance.ShowTournamentMode(true);
		tournamentSpins = 40;
		tournamentName = name == null ? "Tournament" : name;
		foreach (TourneyPlayer inOneOfTheOpponents in tournamentPlayers)
		{
			inOneOfTheOpponents.score = 0;
		}
		
		tournamentPlayers.Sort();
		updateTourneyTable();
		
		// A first tournament (empty history) sets the threshold to 10. Otherwise a roll above 6
		// sets it near half the field (50 plus a -5..5 offset), and any other roll leaves it at
		// 100, which never restrains opponents.
		tournamentMinPlace = tournamentTotalPlayers;
		if (SlotsApp.Data.tournamentHistory.Count == 0)
		{
			tournamentMinPlace = 10;
		}
		else if (RandomSet.singleInRange(1,10) > 6)
		{
			tournamentMinPlace = tournamentTotalPlayers / 2 + RandomSet.singleInRange(-5,5);
			Debug.Log(">-- tournament minimum place is " + tournamentMinPlace + " --<");
		}
	}
	
	/// <summary>
	/// The player's own score is not changed here. Sorting orders the list by rank, so atIndex is
	/// the player's current position.
	/// </summary>
	public static void playedTournamentSpin()
	{
		tournamentSpins--;
		
		tournamentPlayers.Sort();
		int atIndex = tournamentPlayers.IndexOf(tournamentPlayer);
		// Once the player is at or past the threshold, only opponents ranked from the player's
		// position downward take a spin.
		int start = atIndex >= tournamentMinPlace ? atIndex : 0;
		for (int i = start; i < tournamentTotalPlayers; ++i) {
			TourneyPlayer inOneOfTheOpponents = tournamentPlayers[i];
			if (inOneOfTheOpponents.id >= 0) {
				decimal theScore = SlotsEngine.Instance.machine.RunOpponentTournamentSpin();
				// A score is rolled for every opponent visited, but it is added only while the
				// player ranks above threshold-1 or when it would keep the opponent below the
				// player. Example: with threshold 10 and the player at index 3, opponents spin
				// freely; each pass moves atIndex down until it reaches 9, after which passing is
				// blocked.
				if (atIndex < tournamentMinPlace - 1 || inOneOfTheOpponents.score + theScore < tournamentPlayer.score)
				{
					inOneOfTheOpponents.score += theScore;
					// Detects an opponent that was at or below the player's score and is now above
					// it, and moves the player's index down by one.
					if (inOneOfTheOpponents.score - theScore <= tournamentPlayer.score && inOneOfTheOpponents.score > tournamentPlayer.score)
					{
						atIndex++;
					}
				}
			}
		}
		
		tournamentPlayers.Sort();
		updateTourneyTable();
		
		if (tournamentSpins == 0)
		{
			SlotsEngine.Instance.CancelAutoAndPending();
			// The rank is looked up again after the final sort; payouts and history use this
			// 0-based index, and displays add 1.
			atIndex = tournamentPlayers.IndexOf(tournamentPlayer);
			tournamentMode = false;
			NotificationCenter.DefaultCenter.PostNotification(null, "TournamentMoveObject");
			
			TournamentManager.Instance.tournamentWin.SetIcon("Sprite_Logo");
			TournamentManager.Instance.tournamentWin.SetInfo((int)getTournamentPayout(atIndex), atIndex+1, getTournamentExp(atIndex));
			TournamentManager.Instance.ShowTournamentWinnings(true);
			
			PlayerScore.Instance.AddCredits(getTournamentPayout(atIndex), 0, false, true);
			App.Tracker.track(Events.TOURNAMENT_WIN + " " + System.Math.Truncate(tournamentBuyin).ToString(), "Amount", getTournamentPayout(atIndex));
			PlayerScore.Instance.AddExp(getTournamentExp(atIndex));
			Debug.Log("TOURNEY: complete.  Won " + getTournamentPayout(atIndex) + " credits, and " + getTournamentExp(atIndex) + " exp");
			
			
			Dictionary<string, object> entry = new Dictionary<string, object>();
			entry.Add("name", tournamentName);
			entry.Add("date", System.DateTime.Now);
			entry.Add("rank", atIndex+1);
			entry.Add("exp", getTournamentExp(atIndex));
			Debug.LogWarning("PAYOUT value (" + getTournamentPayout(atIndex) + ") type of " + getTournamentPayout(atIndex).GetType());
			decimal payout = getTournamentPayout(atIndex);
			entry.Add("payout", payout);
			Debug.LogWarning("PAYOUT value type of " + entry["payout"].GetType());
			SlotsApp.Data.tournamentHistory.Add(entry);
			
			SlotsApp.Data.SaveTournaments();
			App.Player.SaveState();
		}
	}
	
	/// <summary>
	/// Example: with a buy-in of 1000, index 0 pays 25,000, or 50,000 while half_price_tournament
	/// is active.
	/// </summary>
	public static decimal getTournamentPayout(int index)
	{
		decimal payoutMultiplier = SpecialsManager.IsActive(SpecialsManager.half_price_tournament) ? 2 : 1;
		
		if (index < tournamentPayoutMults.Length)
		{
			return (tournamentPayoutMults[index] * tournamentBuyin)  * payoutMultiplier;
		}
		return 0;
	}
	
	/// <summary>
	/// double_xp_tournament doubles the result, but ten_xp_top_tournament replaces that with 10×
	/// for the top five indexes. Example: with a buy-in of 1000, index 2 gives 3000, or 30,000
	/// under the top-five special.
	/// </summary>
	public static decimal getTournamentExp(int index)
	{
		decimal multi = SpecialsManager.IsActive(SpecialsManager.double_xp_tournament) ? 2 : 1;
		
		if (SpecialsManager.IsActive(SpecialsManager.ten_xp_top_tournament) && index < 5)
			multi = 10;
		
		if (index < tournamentExpMults.Length)
		{
			return (tournamentExpMults[index] * tournamentBuyin)  * multi;
		}
		return tournamentBuyin * multi;
	}
	
	/// <summary>
	/// Sends the top 8 rows to the HUD, shifting ids up by one so the player shows as 0 and
	/// opponents as 1 to 99. The spin count is 40 minus the remaining spins, and the player's score
	/// is truncated to int.
	/// </summary>
	private static void updateTourneyTable()
	{
		if (tournamentBoard == null) return;
		
		const int num = 8;
		int[] ids = new int[num];
		decimal[] scores = new decimal[num];
		string output = "TOURNEY: Spin #" + (40 - tournamentSpins) + "\n";
		for (int i = 0; i < num; ++i)
		{
			TourneyPlayer tp = tournamentPlayers[i];
			ids[i] = tp.id+1;
			scores[i] = tp.score;
			output += tp.id + ") " + tp.score + "\n";
		}
		
		Debug.Log(output);

		Debug.Log(">-- Player index: " + tournamentPlayers.IndexOf(tournamentPlayer) + " --<");
		tournamentBoard.SetEveryPositionAndChips(ids, scores, tournamentPlayers.IndexOf(tournamentPlayer)+1, (int)tournamentPlayer.score);
		tournamentBoard.SetHands(Math.Min(40 - tournamentSpins, 40));
	}
	
	public class TourneyPlayer : System.IComparable
	{
		public int id;
		public decimal score;
		public TourneyPlayer(int i, decimal s)
		{
			id = i;
			score = s;
		}
		
		/// <summary>
		/// Orders higher scores first; equal scores fall back to ascending id, so the player (id
		/// -1) leads any tie.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(((TourneyPlayer)obj).score == score)
				return id - ((TourneyPlayer)obj).id;
			return ((TourneyPlayer)obj).score.CompareTo(score);
		}
	}
	
	/// <summary>
	/// Cached bet amount picked by CalcAverageBet; it is recomputed only while it is 0 or less,
	/// then converted to a play price on each call.
	/// </summary>
	private static decimal averageBetLevel = 0;
	public static decimal GetAverageBet()
	{
		if (averageBetLevel <= 0)
		{
			CalcAverageBet();
		}
		
		return SlotsEngine.Instance.machine.PlayPriceForBetLevel(averageBetLevel);
	}
	
	public static void CalcAverageBet()
	{
		decimal min = CurrencyMode.getCreditBetMode();
		
		// Only useful for machines with >= 10 betlevels anyway.
		if (Economy.getBetCount() < 10)
		{
			averageBetLevel = min;
			return;
		}
		
		List<decimal> validBetsForRand = new List<decimal>();
		
		// Starts at index 4 and moves up while the next bet is still within min, stopping at
		// count-6 at most. This leaves room for six consecutive bets. Example: with 12 bets the
		// start ends in 4..6, so collection reaches index 11 at most.
		int theBet = 4;
		
		while (theBet < Economy.getBetCount() - 6)
		{
			if (Economy.getBet(theBet + 1) > min)
			{
				break;
			}
			theBet++;
		}
		
		while (validBetsForRand.Count < 6)
		{
			validBetsForRand.Add(Economy.getBet(theBet));
			theBet++;
		}
		
		// Picks one of the six collected bets at a random index.
		averageBetLevel = validBetsForRand[RandomSet.singleInRange(0, validBetsForRand.Count - 1)];
	}

	static decimal _base199CreditPackSize = 0;
	/// <summary>
	/// Lazily reads the credits amount of the first "credits" package and keeps re-reading while
	/// the cached value is 0 or less.
	/// </summary>
	public static decimal base199CreditPackSize
	{
		get
		{
			if (_base199CreditPackSize <= 0)
				_base199CreditPackSize = PackagesManager.GetCreditsAmountByIndex("credits", 0);
			
			return _base199CreditPackSize;
		}
	}
	
	private static List<JackpotLevelInfo> _jackpotLevels = null;
	
	public static List<JackpotLevelInfo> jackpotLevels
	{
		get
		{
			if (_jackpotLevels == null)
			{
				// First access needs a Game object in the loaded scene; when it has no config, a
				// built-in 25-tier table is used.
				JackpotLevelConfig cfg = GameObject.FindObjectOfType<Game>().jackpotLevelConfig;
			
				if (cfg == null)
				{
					_jackpotLevels = new List<JackpotLevelInfo>();

					int[] multis = { 1, 5, 8, 11, 14, 17, 20, 23, 26, 29, 32, 35, 38, 42, 46, 50, 55, 60, 65, 70, 75, 80, 85, 90, 100 };
					// Tiers 7, 12, 17 and 22 are gated by VIP level 5, 10, 15 and 20 instead of a
					// balance; tier 0 has no requirement at all.
					int[] vipLevels = { 0, 0, 0, 0, 0, 0, 0, 5, 0, 0, 0, 0, 10, 0, 0, 0, 0, 15, 0, 0, 0, 0, 20, 0, 0 };
					int[] balanceReq = { 0, 30, 50, 125, 250, 500, 1000, 0, 2500, 3500, 5000, 7500, 0, 15000, 35000, 75000, 100000, 0, 250000, 650000, 1000000, 1500000, 0, 2500000, 5000000 };
					
					for (int i = 0; i < 25; i++)
					{
						JackpotLevelInfo info = new JackpotLevelInfo();
						info.multiplier = multis[i];
						info.vipLevelReq = vipLevels[i];
						info.creditBalanceReqPackPercent = balanceReq[i];
						
						_jackpotLevels.Add(info);
					}
				}
				else
				{
					_jackpotLevels = cfg.jackpotLevelList;
				}
			}
			
			return _jackpotLevels;
		}
	}
	
	static int highestJackpotLevelIndex = -1;
	
	/// <summary>
	/// Climbs from tier 0 and stops at the first tier whose requirements fail, so higher tiers are
	/// never reached past a failing one. Reading this also raises the stored highest tier.
	/// </summary>
	public static int CurrentJackpotLevelIndex
	{
		get
		{
			int index = 0;
			
			for (; index < jackpotLevels.Count - 1; index++)
			{
				if(!isJackpotLevelIndexSatisfied(index + 1))
					break;
			}
			
			if (index > HighestJackpotLevelIndex)
				HighestJackpotLevelIndex = index;
			
			return index;
		}
	}
	
	/// <summary>
	/// -1 means not yet loaded. The first read takes the value from PlayerPrefs, or stores 0 when
	/// no key exists. The value is only ever raised, through CurrentJackpotLevelIndex.
	/// </summary>
	public static int HighestJackpotLevelIndex
	{
		get
		{
			if (highestJackpotLevelIndex != -1)
			{
				return highestJackpotLevelIndex;
			}
			else if (!PlayerPrefs.HasKey(highestJackpotLevelKey))
			{
				highestJackpotLevelIndex = 0;
				PlayerPrefs.SetInt(highestJackpotLevelKey, highestJackpotLevelIndex);
			}
			else
			{
				highestJackpotLevelIndex = PlayerPrefs.GetInt(highestJackpotLevelKey);
			}
			return highestJackpotLevelIndex;
		}
		private set
		{
			highestJackpotLevelIndex = value;
			PlayerPrefs.SetInt(highestJackpotLevelKey, highestJackpotLevelIndex);
		}
	}
	
	public static bool isJackpotLevelIndexSatisfied(int index)
	{
		JackpotLevelInfo info = jackpotLevels[index];
		
		if (info.creditBalanceReqPackPercent > 0)
		{
			// The balance requirement is a percentage of the first credit pack. Example: 250 with
			// a pack of 100,000 needs at least 250,000 credits.
			if (App.Player.credits < (decimal)info.creditBalanceReqPackPercent * Game.base199CreditPackSize / 100)
			{
				return false;
			}
		}
		
		if (info.vipLevelReq > 0)
		{
			if (DefaultHandler<VipHandler>.Instance.GetVIPLevel(-1, 2) < info.vipLevelReq)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public static decimal getJackpotLevelMultiplier()
	{
		// Reading CurrentJackpotLevelIndex here may also update the persisted highest tier.
		return jackpotLevels[CurrentJackpotLevelIndex].multiplier;
	}
	
	/// <summary>
	/// Double-up card game: each suit is one bit (1, 2, 4, 8), and a choice is either a single suit
	/// or a color pair (BLACK 5, RED 10). A win doubles last_awarded_amount, and a loss zeroes it.
	/// </summary>
	public class DubZilch 
	{
		public const int SPADE = 1 << 0;
		public const int HEART = 1 << 1;
		public const int CLUB = 1 << 2;
		public const int DIAMOND = 1 << 3;
		public static int BLACK = SPADE | CLUB;
		public static int RED = HEART | DIAMOND;
		public static bool cheat = false;
		public static float TwoMaxRatio = 0.45f;
		public static float FourMaxRatio = 0.22f;
		public static decimal last_awarded_amount = 0;
		public static List<int> cardList = new List<int>();
		public static int cardDrawn = 0;
		public static decimal winLoss = 0;
		private static RandomSet randomChances = new RandomSet();
		/// <summary>
		/// Fills the roll set from addIntRange(0,3) with replacement; draw shifts each roll into a
		/// suit bit, so reset must run before draw.
		/// </summary>
		public static void reset()
		{
			randomChances.clear();
			randomChances.addIntRange(0,3);
			randomChances.replacement = true;
		}
		
		public static void draw(int choice, bool is2X)
		{
			// Nothing at stake (never awarded, or already lost) means no draw.
			if (last_awarded_amount == 0)
				return;
			
			bool needs_help = false;
			//The values below should adjust as player settings alter and change over time, eventually stabilizing to match the ratios. 
			if(is2X)
			{
				App.Player.Properties.DoubleUp2XTotal += 1;
				// The ratio counts this attempt in the total but not yet as a win. Example: 10
				// wins after 20 attempts gives 0.5, above 0.45, so help applies.
				float two_x_ratio = (float)App.Player.Properties.DoubleUp2XWins / (float)App.Player.Properties.DoubleUp2XTotal;
				if (two_x_ratio > TwoMaxRatio)
					needs_help = true;
			}
			else
			{
				App.Player.Properties.DoubleUp4XTotal += 1;
				float four_x_ratio = (float)App.Player.Properties.DoubleUp4XWins / (float)App.Player.Properties.DoubleUp4XTotal;
				if (four_x_ratio > FourMaxRatio)
					needs_help = true;
			}
			
			
			cardDrawn = 1 << randomChances.roll();
			// When help applies and the first card matches the choice, one redraw is made; the
			// redraw may still match.
			if (needs_help && ((choice & cardDrawn) != 0))
			{
				cardDrawn = 1 << randomChances.roll();
			}
			
			if (cheat)
			{
				// Forces a card that matches the choice; a color choice becomes its spade or
				// heart, which matches with a 2× win rather than an exact match.
				cardDrawn = choice;
				if (cardDrawn == BLACK)
					cardDrawn = SPADE;
				if (cardDrawn == RED)
					cardDrawn = HEART;
			}
			
			cardList.Add(cardDrawn);
			
			// Any shared bit doubles the stake, and an exact single-suit match doubles it again.
			// Example: 100 on HEART drawing HEART gives 400, while 100 on RED drawing DIAMOND
			// gives 200.
			if ((choice & cardDrawn) != 0)
			{
				winLoss = last_awarded_amount * 2;
				if ((choice ^ cardDrawn) == 0)
					winLoss *= 2;
				
				last_awarded_amount = winLoss;
				
				MonoSingletonSelfGenerating<ChallengeTracker>.Instance.WonDoubleUp(last_awarded_amount);
				if(is2X)
				{
					App.Player.Properties.DoubleUp2XWins += 1;	
				}
				else
				{
					App.Player.Properties.DoubleUp4XWins += 1;
				}
			}
			else
			{
				last_awarded_amount = 0;
			}
		}
		
		public static void CheatToggle()
		{
			if (!cheat)
			{
				cheat = true;
			}
			else
			{
				cheat = false;
			}
		}
	}
	
	/// <summary>
	/// Timed winnings challenge: init arms a winnings threshold, startChallenge opens a 60-second
	/// window with a goal, gainWinnings accumulates progress, and completeChallenge pays out and
	/// clears the round.
	/// </summary>
	public class FastFortune
	{
		public static decimal winningsToStart = 0;
		private static System.DateTime endTime = System.DateTime.UtcNow;
		private static System.DateTime lastTime = System.DateTime.UtcNow;
		public static decimal goal = 0;
		public static decimal prize = 0;
		public static decimal progress = 0;
		
		public static void init()
		{
			// 1 to 3 times the player's credits, rounded to the nearest million
			winningsToStart = ((decimal)RandomSet.singleInRange(1000000, 3000000)/1000000) * App.Player.credits;
			// The amount is at least half the first credit pack, then rounded to whole millions.
			// Example: 1,400,000 becomes 1,000,000, while anything under 500,000 rounds to 0 and
			// leaves gainWinnings returning early.
			winningsToStart = System.Math.Max((Game.base199CreditPackSize/2), winningsToStart);
			winningsToStart = System.Math.Round(winningsToStart/1000000)*1000000;
			
			// Setting both times equal leaves a remaining time of 0 until startChallenge.
			lastTime = endTime = System.DateTime.UtcNow;
			goal = 0;
			prize = 0;
			progress = 0;
		}
		
		public static void gainWinnings(decimal amt)
		{
			// Before a goal exists, winnings count down winningsToStart; once that reaches 0 or
			// below, calls return early until init runs again.
			if (goal <= 0)
			{
				if (winningsToStart <= 0)
					return;
				
				winningsToStart -= amt;
			}
			
			if (getRemainingTime() > 0) // haven't timed out
			{
				progress += amt;
			}
		}
		
		public static void completeChallenge()
		{
			// Pays only a reached, non-zero goal; winningsToStart is left as is.
			if (goal > 0 && progress >= goal) // waswon
			{
				PlayerScore.Instance.AddCredits(prize, 0, false, true);
			}
			
			lastTime = endTime = System.DateTime.UtcNow;
			goal = 0;
			prize = 0;
			progress = 0;
		}
		
		public static float getRemainingTime()
		{
			// checkTimeCheat moves lastTime to now, so the result is the seconds left until
			// endTime, negative after expiry.
			checkTimeCheat();
			return (float)endTime.Subtract(lastTime).TotalSeconds;
		}
		
		public static void startChallenge()
		{
			extendChallenge(); // start clock ticking!
			
			progress = 0;
			
			decimal highestCreditBundle = Game.base199CreditPackSize;
			
			// Scans from the last package down and takes the first priced within the player's last
			// purchase price; otherwise the first pack's amount is used.
			for (int i = PackagesManager.GetPackages("credits").Count - 1; i >= 0; i--)
			{
				if (PackagesManager.GetPriceByIndex("credits", i) <= App.Player.LastPurchasePrice)
				{
					highestCreditBundle = PackagesManager.GetCreditsAmountByIndex("credits", i);
					break;
				}
			}
			
			// 1.5 to 3 times the player's highest purchased credit amount, rounded to the nearest million
			goal = ((decimal)RandomSet.singleInRange(1500000, 3000000)/1000000) * highestCreditBundle;
			goal = System.Math.Round(goal/1000000)*1000000;
			
			
			prize = ((decimal)RandomSet.singleInRange(1750000, 25000000)/1000000) * App.Player.credits;
			prize = System.Math.Round(prize/1000000)*1000000;
			
			// Goal and prize are both set to the larger value. Example: a goal of 4,000,000 and a
			// prize of 5,000,000 make both 5,000,000.
			goal = System.Math.Max(goal, prize);
			prize = goal;
		}
		
		/// <summary>
		/// Restarts the window at 60 seconds from now rather than adding to the time left.
		/// </summary>
		public static void extendChallenge()
		{
			lastTime = System.DateTime.UtcNow;
			endTime = lastTime.AddSeconds(60);
		}
		
		public static void checkTimeCheat()
		{
			// A clock that moved backwards since the last check ends the window immediately.
			if (System.DateTime.UtcNow.Subtract(lastTime).TotalSeconds < 0)
			{
				endTime = System.DateTime.UtcNow;
			}
			lastTime = System.DateTime.UtcNow;
		}
	}
}
