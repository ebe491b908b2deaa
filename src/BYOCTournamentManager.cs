/*
 * Keeps a rotating set of timed slot tournaments running, one per tournament definition, and maps
 * each machine name to the tournament played on it. Definitions come from a cached server list or
 * built-in defaults, and a server request sent from init refreshes them; saved active and finished
 * tournaments are restored from PlayerPrefs in that same step. Once initialized, Update ticks
 * about once a second: it advances every active tournament, retires at most one expired tournament
 * (recording jackpot, boost and analytics results) and starts at most one missing tournament.
 * playRound feeds spin results into the current machine's tournament, and storeData persists state
 * at most once every five seconds.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using pririto.plugins;
using System.Linq;

public class BYOCTournamentManager : MonoSingleton<BYOCTournamentManager>
{
	public const string TournamentExpired = "TournamentExpired";
	/// <summary>
	/// Set true at the end of init and reset to false only by resetData; Update and storeData do
	/// nothing while it is false, and init returns early once it is true.
	/// </summary>
	bool initialized = false;
	/// <summary>
	/// Budget of ticks in which Update scans the definitions for one that has no active tournament.
	/// It is set to the definition count on init, on a server response or on a detected time cheat,
	/// and raised by one for each retired tournament. With three definitions and none active, the
	/// next three ticks start them one at a time, in list order.
	/// </summary>
	int defsToCheck = 0;
	/// <summary>
	/// Refreshed from the slots engine's bet selection on every tick, so it can lag the live
	/// selection by up to about a second.
	/// </summary>
	public static decimal playerBet;
	/// <summary>
	/// Counts tournaments that finished with no payout since the last paying finish: the loss path
	/// in Update adds one and a paying finish resets it to zero. storeData saves it and init
	/// restores it.
	/// </summary>
	public static int tourneyBoost = 0;

	/// <summary>
	/// PlayerPrefs keys: prefkey holds the two-element JSON array [active tournaments, finished
	/// tournaments], cachekey the raw definition list from the last successful server response,
	/// jackpotkey the jackpot feature JSON and tourneyboostkey the boost counter.
	/// </summary>
	private string prefkey = "BYOCTournamentData";
	private string tourneyboostkey = "BYOCTournamentBoost";
	private string cachekey = "BYOCCachedDefs";
	private string jackpotkey = "BYOCTourneyJackpots";

	/// <summary>
	/// Seconds until the next tick. Update lowers it on every frame, even before initialization, so
	/// the first tick after init runs on the very next frame.
	/// </summary>
	private float timeToUpdate = 1.0f;
	[HideInInspector]
	public bool UpdateTournamentsRapidly = false;
	private int TimesUpdated = 0;

	/// <summary>
	/// Set when the object is created, so the five-second throttle in storeData also blocks any
	/// save during the first five seconds after creation.
	/// </summary>
	public DateTime lastSaved = DateTime.Now;

	/// <summary>
	/// Definitions in server or default order; that order decides which missing tournament Update
	/// starts first.
	/// </summary>
	List<BYOCTournamentDef> tourneyDefs = new List<BYOCTournamentDef>();

	/// inverse of the dictionary, multiple machine names can belong to the same tournament
	Dictionary<string, BYOCTournament> activeTourneys = new Dictionary<string, BYOCTournament>();
	/// <summary>
	/// Every active tournament exactly once, unlike the machine map. Order matters: only element 0
	/// is asked to detect a time cheat.
	/// </summary>
	List<BYOCTournament> activeTourneysList = new List<BYOCTournament>();
	/// <summary>
	/// Tournaments that ended with a payout above zero. They stay here, and are saved with the
	/// active ones, until clearFinishedTourney removes them.
	/// </summary>
	List<BYOCTournament> finishedTourneys = new List<BYOCTournament>();

	/// <summary>
	/// Lets callers run init on demand instead of waiting for the machines-created notification;
	/// the result is false only if init did not get as far as setting the flag.
	/// </summary>
	public bool TryForceIntialization()
	{
		init ();
		return initialized;
	}

	void Awake()
	{
		// Registers for the machines-created notification, whose handler below calls init, so
		// tournaments are only set up once machines exist.
		NotificationCenter.DefaultCenter.AddObserver (this, "OnMachinesCreated");
	}
	
	void OnMachinesCreated()
	{
		init ();
	}

	void Update(){
		// The countdown runs before the initialization check, so time spent waiting for init is
		// not lost.
		timeToUpdate -= Time.deltaTime;

		if (!initialized)
		{
			return;
		}
			
		if( timeToUpdate > 0f) 
		{
			return;
		}

		// From here on the body runs once per tick, roughly once a second, until timeToUpdate is
		// reset at the end.
		playerBet = SlotsEngine.betLevelSelection;
		/// invalid if time cheating is detected
		if(activeTourneysList.Count > 0 && activeTourneysList[0].detectTimeCheat())
		{
			// On a time cheat every active tournament is dropped and defsToCheck is reset to the
			// definition count, so the following ticks rebuild them one by one. Finished
			// tournaments are kept.
			activeTourneys.Clear();
			activeTourneysList.Clear();
			defsToCheck = tourneyDefs.Count;
		}

		// Advances every active tournament and runs its bots before the expiry check, so results
		// are up to date when a tournament is retired.
		PerformTournamentCalculationsRapid();

		BYOCTournament tourneyToRemove = null;
		// The loop stops at the first tournament that qualifies, so at most one tournament is
		// retired per tick; any other expired ones wait for the following ticks.
		foreach (BYOCTournament t in activeTourneysList )
		{
			if( t.timeEnd.CompareTo(DateTime.Now) < 0)
			{
				// An expired tournament is only retired once the player has no payout, or once its
				// timeEnd compares as not later than lastTimestamp; otherwise it waits for a later
				// tick.
				if(t.getPlayerPayout() <= new decimal(0) || (t.timeEnd.CompareTo(t.lastTimestamp) <= 0))
				{
					tourneyToRemove = t;
					// Keeps the flag if it is already true, and otherwise takes whether the
					// double-tournament-winnings timed sale is active at the moment of retirement.
					// storeData may already have set it while the tournament was live.
					tourneyToRemove.prizeDoubledFromPerk = tourneyToRemove.prizeDoubledFromPerk ? tourneyToRemove.prizeDoubledFromPerk : DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale10_2xTournamentWinning);
					break;
				}
			}
		}

		if(tourneyToRemove != null)
		{
			// Removes every machine key of the retired tournament from the lookup, so
			// getTournamentForMachine and playRound stop finding it.
			foreach(string m in tourneyToRemove.machineList)
			{
				activeTourneys.Remove(m);
			}

			activeTourneysList.Remove(tourneyToRemove);
			// Adds one tick of budget so the scan below can start a replacement for this
			// definition.
			defsToCheck++;

			// A payout above zero counts as a win: the tournament moves to the finished list, the
			// placement goes to the challenge tracker and the loss streak in tourneyBoost resets.
			if(tourneyToRemove.getPlayerPayout() > new decimal(0))
			{
				finishedTourneys.Add(tourneyToRemove);

				MonoSingletonSelfGenerating<ChallengeTracker>.Instance.PlacedInTournament(tourneyToRemove.getPlayerPlace());

				tourneyBoost = 0;

				//handle jackpot streaking status here, because we did win
				if((DateTime.Now - tourneyToRemove.timeEnd).TotalSeconds > 10)
				{
					// If more than 10 seconds passed between the scheduled end and retirement (for
					// example the app was closed when it ended and is reopened 30 seconds later),
					// the result counts as a jackpot loss even though the player has a payout.
					BYOCTourneyJackpot.addLost(tourneyToRemove.name, tourneyToRemove.getPlayerPlace());
				}
				else
				{
					// When the jackpot cannot continue its streak for this end time and definition
					// duration, it is reset first, so the win below starts a new streak.
					if(!BYOCTourneyJackpot.canStreak(tourneyToRemove.name, tourneyToRemove.timeEnd, this.GetDurationByName(tourneyToRemove.name)))
					{
						BYOCTourneyJackpot.reset(tourneyToRemove.name);
					}
					BYOCTourneyJackpot.addWin(tourneyToRemove.name, tourneyToRemove.getPlayerPayout(), tourneyToRemove.timeEnd, tourneyToRemove.getPlayerPlace());
				}
			}
			else
			{
				// No payout: recorded as a jackpot loss, and the boost counter grows by one.
				BYOCTourneyJackpot.addLost(tourneyToRemove.name, tourneyToRemove.getPlayerPlace());
				tourneyBoost++;
			}

			// Analytics are sent for both wins and losses, after the jackpot state has been
			// updated, so the jackpot event carries this result.
			TrackTournamentEnded(tourneyToRemove);

			// Only refreshes the tournament UI if it is showing the tournament that was just
			// retired.
			if (UIBYOCTournamentHandler.Exists && MonoSingleton<UIBYOCTournamentHandler>.Instance.currentTornament == tourneyToRemove)
			{
				MonoSingleton<UIBYOCTournamentHandler>.Instance.checkTournamentStatus();
			}
		}

		// Scans definitions in order and starts only the first one with no active tournament of
		// the same name, then spends one unit of budget whether or not anything was started.
		if (defsToCheck > 0)
		{
			foreach(BYOCTournamentDef d in tourneyDefs )
			{
				bool tourneyexists = false;
				foreach(BYOCTournament t in activeTourneysList )
				{
					// Matches by name, so a definition counts as active while any tournament with
					// its name is in the list.
					tourneyexists |= d.name == t.name;
				}

				if(!tourneyexists)
				{
					// Each new tournament joins the list even if another tournament already
					// claimed some of its machines.
					BYOCTournament t = d.createTourney();
					activeTourneysList.Add(t);
					foreach(string m in t.machineList )
					{
						// Machine names are first-come: a machine already mapped keeps its
						// existing tournament, and the UI is only started for machines this
						// tournament actually claimed.
						if(!activeTourneys.ContainsKey(m))
						{
							activeTourneys.Add(m, t);

							if(UIBYOCTournamentHandler.Exists)
							{
								// if user is currently on this machine, create the UI
								if (m == Game.levelName)
									MonoSingleton<UIBYOCTournamentHandler>.Instance.StartNewTournament(t);
							}
						}
					}
					// Stops after one new tournament, which spreads creation across ticks.
					break;
				}
			}

			// Runs even if every definition was already active, so the budget always drains to
			// zero.
			defsToCheck--;
		}
		// Reset only on a full tick, so the next one runs about one second later.
		timeToUpdate = 1f;
		TimesUpdated ++;
	}

	/// <summary>
	/// Sends one jackpot analytics event: name, one "progress N" entry per previous position (N
	/// counting from 0), multiplier, extension purchase and prize pool.
	/// </summary>
	private void TrackTournamentJackpotEnded(BYOCTourneyJackpot finishingTourneyJackpot)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();

		parameters.Add("tournament name", finishingTourneyJackpot.tourneyName);

		for (int i = 0; i < finishingTourneyJackpot.prevPositions.Count; ++i)
		{
			parameters.Add("progress " + i, finishingTourneyJackpot.prevPositions[i]);
		}

		parameters.Add("multiplier", finishingTourneyJackpot.prizeMult);
		parameters.Add("2nd chance tournament LTO", finishingTourneyJackpot.purchasedExtention);
		parameters.Add("tournament jackpoit credits", finishingTourneyJackpot.prizePool);

		App.Tracker.track("Tournament Jackpot", parameters, false);
	}

	/// <summary>
	/// Sends the "Tournament Ended" event only for tournaments the player scored in, then the
	/// jackpot event for the same name.
	/// </summary>
	private void TrackTournamentEnded(BYOCTournament finishingTourney)
	{
		// No player score, let's not track the tournament end
		if (finishingTourney == null || 
			finishingTourney.playerScore <= 0 || 
			finishingTourney.firstPlayed == DateTime.MinValue)
			return;

		// Seen cases where fistPlayed is AFTER the now() value, this breaks calculation of durationTotal
		var durationTotal = (finishingTourney.timeEnd - finishingTourney.firstPlayed).TotalMinutes;
		// durationTotal is in minutes, so times 60 gives seconds, compared with the definition's
		// duration in seconds. Example: a 1200-second definition first played 5 minutes before its
		// end gives 300, which is within range and tracked. If no definition has this name, the
		// duration is 0 and any positive play time skips tracking.
		if (durationTotal < 0 || durationTotal * 60 > this.GetDurationByName(finishingTourney.name))
			return;

		Dictionary<string, object> parameters = new Dictionary<string, object>();

		if (!string.IsNullOrEmpty(finishingTourney.lastMachinePlayed))
			parameters.Add("Machine", finishingTourney.lastMachinePlayed);
		parameters.Add("Tournament Name", finishingTourney.name);
		// Integer division runs before the float cast, so 2100 seconds reports as 35.
		parameters.Add("Tournament Total Duration", ((float)(this.GetDurationByName(finishingTourney.name) / 60)));
		parameters.Add("Place", finishingTourney.getPlayerPlace());
		parameters.Add("Average Bet", App.Player.Properties.AverageBet);
		// Same value as durationTotal: minutes from the first spin to the scheduled end.
		parameters.Add("Remaining Time Before Play", (finishingTourney.timeEnd - finishingTourney.firstPlayed).TotalMinutes);
		parameters.Add("Win", (finishingTourney.getPlayerPayout() > new decimal(0)));
		parameters.Add("Paused", finishingTourney.resumed);

		App.Tracker.track ("Tournament Ended", parameters, false);

		TrackTournamentJackpotEnded(BYOCTourneyJackpot.get(finishingTourney.name));
	}

	/// <summary>
	/// Linear search that returns the first definition with a matching name, or 0 when none
	/// matches. Callers use 0 both as a bound and as the duration passed to canStreak.
	/// </summary>
	private int GetDurationByName(string name)
	{
		foreach(BYOCTournamentDef def in this.tourneyDefs)
		{
			if (def.name == name)
				return def.durationSeconds;
		}
		
		return 0;
	}

	private void PerformTournamentCalculationsRapid()
	{
		// Every active tournament is advanced by the same fixed amount and has its bots run on
		// each tick.
		for(int i =0; i < activeTourneysList.Count; i++ )
		{
			activeTourneysList[i].performTime( 60000 );
			activeTourneysList[i].runBots( );
		}
	}

	private void PerformTournamentCalculations()
	{
		if(activeTourneysList.Count < 1)
			return;

		/// pick one to analyze this update
		int index = TimesUpdated % activeTourneysList.Count;
		activeTourneysList[index].performTime( 60 );
		activeTourneysList[index].runBots( );
	}

	/// <summary>
	/// Runs once per initialization: it restores saved state, loads definitions, queues the server
	/// request and marks the manager ready. Because initialized is set before the response arrives,
	/// Update starts working from cached or default definitions.
	/// </summary>
	private void init()
	{
		if (initialized)
			return;
	
		/// load from the save
		if(PlayerPrefs.HasKey(prefkey))
		{
			// The saved value is the two-element array written by storeData: index 0 holds the
			// active tournaments, index 1 the finished ones.
			String data = PlayerPrefs.GetString(prefkey, "[]");
			var tdata = (List<object>)MiniJSON.Json.Deserialize (data );
			var activeTourneysData = (List<object>)tdata[0];
			var finishedTourneyData = (List<object>)tdata[1];
			
			foreach(Dictionary<string,object> saved_tourney in activeTourneysData )
			{
				BYOCTournament t = new BYOCTournament(saved_tourney);
				// Marked as resumed so the end-of-tournament analytics report it as paused.
				t.resumed = true;
				activeTourneysList.Add(t);
				foreach(string m in t.machineList )
				{
					// Same first-come rule as in Update: a machine already claimed by an earlier
					// restored tournament stays with it.
					if(!activeTourneys.ContainsKey(m))
					{
						activeTourneys.Add(m, t);
					}
				}
			}

			foreach(Dictionary<string,object> saved_finished in finishedTourneyData)
			{
				BYOCTournament t = new BYOCTournament(saved_finished);
				finishedTourneys.Add(t);
			}

			// Boost and jackpot state are only read when the main tournament key exists, so after
			// resetData they are not reloaded from prefs.
			if(PlayerPrefs.HasKey(tourneyboostkey))
			{
				tourneyBoost = PlayerPrefs.GetInt(tourneyboostkey);
			}
			if(PlayerPrefs.HasKey(jackpotkey)) BYOCTourneyJackpot.loadFeatureJSON(PlayerPrefs.GetString(jackpotkey));
		}

		loadTourneyDefs();

		// Restored tournaments count as active by name, so this budget only starts definitions
		// that are missing.
		defsToCheck = tourneyDefs.Count;

		// Asynchronous: requestResponse runs later with the server's tournament list.
		App.ApiRequester.DoGet ("/api/byoc_tournaments", new Action<string, Dictionary<string,object>>(requestResponse), false, false);

		initialized = true;
	}

	/// <summary>
	/// Ignores any response without a true "success" and a "tournaments" entry, which leaves the
	/// current definitions in place.
	/// </summary>
	public void requestResponse(string method, Dictionary<string,object> data)
	{
		if (data == null || !data.ContainsKey ("success")||!(bool)data ["success"] || !data.ContainsKey ("tournaments")) {
			return;
		}

		// clear old data
		tourneyDefs.Clear ();
		
		// load new data
		IList tourneysToCreate = (IList)data ["tournaments"]; 
		// Caches the raw list so the next loadTourneyDefs uses it instead of the built-in
		// defaults.
		PlayerPrefs.SetString (cachekey, MiniJSON.Json.Serialize (tourneysToCreate));

		foreach (IList dat in tourneysToCreate) {
			BYOCTournamentDef d = new BYOCTournamentDef ();
			d.loadDefObject (dat);
			tourneyDefs.Add (d);

			
			/// also update live and recently finished tournaments with the new duration timers
			foreach( var t in activeTourneysList )
			{
				// Every definition is offered every active tournament; matching is left to
				// updateTourney.
				d.updateTourney( t );
			}
		}

		// Resets the budget so Update starts any tournament whose definition is new in this
		// response.
		defsToCheck = tourneyDefs.Count ();
	}

	/// <summary>
	/// Deletes only the main tournament key. The definition cache, boost and jackpot keys remain,
	/// and init then reloads definitions and sends the server request again.
	/// </summary>
	public void resetData()
	{
		PlayerPrefs.DeleteKey (prefkey);
		activeTourneys.Clear ();
		activeTourneysList.Clear ();
		finishedTourneys.Clear ();

		initialized = false;
		init ();
	}

	/// save against an app close or on user changes or something like that
	public void storeData()
	{
		if (!initialized)
			return;

		// With no active tournament nothing is written, so the finished list is not saved on its
		// own.
		if (activeTourneysList.Count < 1)
			return;

		// Throttle: calls less than five seconds after the last save are dropped, not deferred, so
		// the last spins before a quit may not be saved.
		if (DateTime.Now.Subtract(lastSaved).TotalSeconds < 5)
			return;

		List<object> results = new List<object> ();
		List<object> activeTourneysData = new List<object>();
		List<object> finishedTourneyData = new List<object>();

		results.Add (activeTourneysData);
		results.Add (finishedTourneyData);

		// End of the double-winnings sale: now plus its remaining time. A tournament ending before
		// the sale ends is marked as doubled before it is saved. Example: with two hours left on
		// the sale, a tournament ending in 20 minutes gets the flag.
		DateTime saleEndTime = DateTime.Now.Add(DefaultHandler<TimedSalesHandler>.Instance.GetRemainingTimeForLTO(SaleType.TimedSale10_2xTournamentWinning));
		foreach(BYOCTournament t in activeTourneysList )
		{
			if (saleEndTime > t.timeEnd)
				t.prizeDoubledFromPerk = true;
			// The mark is set on the live object, not only on the saved copy.
			activeTourneysData.Add( t.serialize());
		}

		foreach(BYOCTournament t in finishedTourneys )
		{
			finishedTourneyData.Add( t.serialize() );
		}

		string json = MiniJSON.Json.Serialize(results);
		
		/// save now
		PlayerPrefs.SetString( prefkey, json );
		PlayerPrefs.SetInt( tourneyboostkey, tourneyBoost );
		PlayerPrefs.SetString( jackpotkey, BYOCTourneyJackpot.getFeatureJSON() );

		// Updated only after a successful write, which restarts the five-second window.
		lastSaved = DateTime.Now;
	}

	/// load the saved json with defaults
	public void loadTourneyDefs()
	{
		/// clear out old data in case we are calling this again
		if(tourneyDefs.Count > 0)
			tourneyDefs.Clear();

		// A cached server list takes priority. Its entries are already deserialized lists and go
		// through loadDefObject, while the defaults below are JSON strings parsed by loadJSON.
		if(PlayerPrefs.HasKey(cachekey))
		{
			string tourneys = PlayerPrefs.GetString(cachekey);
			var toCreate = (IList)MiniJSON.Json.Deserialize(tourneys);
			foreach(IList dat in toCreate)
			{
				BYOCTournamentDef d = new BYOCTournamentDef();
				d.loadDefObject(dat);
				tourneyDefs.Add( d );
			}
		}
		else
		{
			//defaults
			var d0 = new BYOCTournamentDef();
			// d0, d1 and d2 are only added inside a matching game branch. If no branch matches,
			// tourneyDefs stays empty until a server response arrives.
			var d1 = new BYOCTournamentDef();
			var d2 = new BYOCTournamentDef();

			// The game value selects at most one branch. Most branches add three definitions, some
			// add extra instances.
			if(SlotsApp.game == GlobalGameNames.GameNames.DaVinci)
			{
				d0.loadJSON("[\"Babylon Scroll Tournament\",1200,0,[\"NoahsArk\",\"TrialsOfJob\",\"BookOfEzikiel\",\"MarriageOfRuth\",\"JacobsLadder\",\"AbrahamAndIsaac\",\"LastSupper\"],500,15,30,5,1,25,1,2,3]");
				tourneyDefs.Add(d0);
				d1.loadJSON("[\"Holy Sacrament Tournament\",2100,1,[\"AdamEve\",\"ChristmasStory\",\"MiracleOfJesus\",\"JohanAndTheWhale\",\"SongOfSongs\",\"Creation\",\"Daniel\",\"TenCommandments\"],1500,25,45,5,1,25,1,4,4]");
				tourneyDefs.Add(d1);
				d2.loadJSON("[\"Blessed Prophecy Tournament\",3600,2,[\"BookOfExodus\",\"SamsonDelilah\",\"DavidGoliath\",\"JosephTheDreamer\",\"Resurrection\",\"EndOfDays\",\"TowerOfBabel\",\"CainAndAbel\"],3500,30,55,5,1,30,1,5,6]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.Grimm)
			{
				d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"AliceInWonderland\",\"JungleBook\",\"LittleRedRidingHood\",\"LittleMermaid\",\"Pinocchio\"],500,15,30,5,1,25,1,2,3]");
				tourneyDefs.Add(d0);
				d1.loadJSON("[\"Three Wishes Tournament\",2100,1,[\"Cinderella\",\"PeterPan\",\"Nutcracker\",\"RobinHood\",\"Rapunzel\",\"ArabianNights\"],1500,25,45,5,1,25,1,4,4]");
				tourneyDefs.Add(d1);
				d2.loadJSON("[\"Golden Goose Tournament\",3600,2,[\"JackAndTheBeanstalk\",\"HanselAndGretel\",\"WizardOfOz\",\"SnowWhite\",\"Hunchback\",\"KingKong\",],3500,30,55,5,1,30,1,5,6]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.WestCoast)
			{
				// Guerilla Warriors = WC1
				d0.loadJSON("[\"Guerrilla Warfare Tournament\",1200,0,[\"CarterV\",\"Atlanta\",\"Miami\",\"Tampa\"],500,15,30,5,1,25,1,2,3]");
				tourneyDefs.Add(d0);
				// 500 Degreeez = WC2
				d1.loadJSON("[\"500 Degreez Tournament\",2100,1,[\"NOLA\",\"Houston\",\"Dallas\"],1500,25,45,5,1,25,1,4,4]");
				tourneyDefs.Add(d1);
				// Tha Carter = WC3
				d2.loadJSON("[\"Tha Carter Tournament\",3600,2,[\"LA\",\"Chicago\",\"Vegas\"],3500,30,55,5,1,30,1,5,6]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.WickedWild)
			{
				// Sacred Tombs = WW1
				d0.loadJSON("[\"Sacred Tombs Tournament\",600,0,[\"EyeOfRa\",\"SecretsOfTheCanopic\",\"WatersOfLife\",\"MummysCurse\"],500,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],4000000]");
				tourneyDefs.Add(d0);
				// Throne of Kings = WW2
				d1.loadJSON("[\"Throne of Kings Tournament\",900,1,[\"GiftsOfTheGods\",\"PharaohsRevenge\",\"OpenerOfTheWays\",\"RiddleOfTheSphinx\",\"EgyptianMajesty\"],1500,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],4000000]");
				tourneyDefs.Add(d1);
				// Gods Contest = WW3
				d2.loadJSON("[\"Gods Contest Tournament\",1200,2,[\"LadiesOfHeaven\",\"MysteriesOfDuat\",\"WingsOfIsis\",\"BastetsGames\"],3500,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],4000000]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.BossBattle)
			{
				// Fire Queen Tournament
				d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"Pirate\",\"RoaringTwenties\",\"Vampire\",\"CasanovasConquest\",\"RajasHarem\",\"ThreeKingdoms\",\"Elves\",\"Beethoven\"],100,15,30,5,1,25,1,2,3,[10,25,30,15,10,10],7500]");
				tourneyDefs.Add(d0);
				// Jupiter Five Tournament
				d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"BeautyAndTheBeast\",\"GrecianGoddesses\",\"PhantomOfTheOpera\",\"Valentine\",\"Tarzan\",\"RomeoAndJuliet\",\"OfficeAffairs\",\"SirenSong\"],150,25,45,5,1,25,1,4,4,[10,25,30,15,10,10],7500]");
				tourneyDefs.Add(d1);
				// Red Admiral Tournament
				d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"Cleopatra\",\"Renaissance\",\"Geisha\",\"LadyGodiva\",\"ArthurAndGuinevere\",\"PrairiePassion\",\"LordsLadies\",\"DiaMuertos\"],200,30,55,5,1,30,1,5,6,[10,25,30,15,10,10],7500]");
				tourneyDefs.Add(d2);
			}
			
			if (SlotsApp.game == GlobalGameNames.GameNames.TreasuresOfTheSeas)
			{
				d0.loadJSON("[\"The Queen's Grand Tournament\",1200,0,[\"Macbeth\",\"RomeoAndJuliet\",\"Caesar\",\"HenryV\"],3500,50,80,5,1,25,1,4,5,[25,25,25,10,5,10],2500000]");
				tourneyDefs.Add(d0);
				d1.loadJSON("[\"The Three Witches' Tournament\",900,2,[\"Maan\",\"Othello\",\"TwelfthNight\",\"RichardIII\"],1500,40,60,5,1,20,1,4,4,[25,25,25,10,5,10],2500000]");
				tourneyDefs.Add(d1);
				
				d2.loadJSON("[\"The Fairies' Jubilee Tournament\",300,1,[\"Hamlet\",\"Midsummer\",\"TamingOfTheShrew\",\"Tempest\"],500,25,35,5,1,10,1,3,3,[25,25,25,10,5,10],2500000]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.ManhattanOnFire)
			{
				d0.loadJSON("[\"Nashville Grand Tournament\",2100,2,[\"AmarilloSky\",\"CrazyTown\",\"NightTrain\",\"TakeALittleRide\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
				tourneyDefs.Add(d0);
				d1.loadJSON("[\"Big Georgia Tournament\",1500,1,[\"DirtRoadAnthem\",\"TattoosOnThisTown\",\"MyKindaParty\",\"ShesCountry\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
				tourneyDefs.Add(d1);
				d2.loadJSON("[\"Great Macon Tournament\",1200,0,[\"BurninItDown\",\"BigGreenTractor\",\"FlyOverStates\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
				tourneyDefs.Add(d2);
			}

			if (SlotsApp.game == GlobalGameNames.GameNames.MrCashman)
			{
				// Fire Queen Tournament
				d0.loadJSON("[\"Fire Queen Tournament\",420,0,[\"ClassicDeluxe\",\"GoldGrabber\",\"Lucky777s\",\"RolltheDice\",\"Sushi7\",\"TreasureSpins\",\"LuckyLincolns\"],70,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],25000]");
				tourneyDefs.Add(d0);
				// Jupiter Five Tournament
				d1.loadJSON("[\"Jupiter Five Tournament\",600,1,[\"SuperHotFire\",\"DiamondDeluxe\",\"HotCash\",\"FruitSlots\",\"NileWilds\",\"PandaPlay\"],100,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],25000]");
				tourneyDefs.Add(d1);
				// Red Admiral Tournament
				d2.loadJSON("[\"Red Admiral Tournament\",720,2,[\"5xMultiStrip\",\"WhiskeyWilds\",\"SlotsofSports\",\"FeelingLucky\",\"ReelRubies\",\"FoolsGold\",\"BarMillions\",\"ClassicSlots\"],120,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],25000]");
				tourneyDefs.Add(d2);
				// Andromeda Tournament
				var d3 = new BYOCTournamentDef();
				d3.loadJSON("[\"Andromeda Tournament\",900,3,[\"FreedomWilds\",\"DejaVu\",\"RoseRiches\",\"RespinQueen\",\"ExtremeEmeralds\",\"FireworkFortunes\",\"CasinoReels\"],150,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],25000]");
				tourneyDefs.Add(d3);
			}

			// This game picks its defaults by a second value, the umbrella game; an umbrella value
			// with no branch adds nothing.
			if (SlotsApp.game == GlobalGameNames.GameNames.VolatilityIsDead)
			{
				if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.Explodingly)
				{
					// Fire Queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"ZooTrip\",\"ArabianNights\",\"TwelfthNight\",\"RajasHarem\",\"OfficeAffairs\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"HotCash\",\"RevolutionaryWar\",\"RobinHood\",\"IndependenceDay\",\"DucksFortune\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"SirenSong\",\"WizardOfOz\",\"Monumental\",\"LadyOfRio\",\"WhiteWhalesWinnings\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.HighNoon)
				{
					d0.loadJSON("[\"Nebula Tournament\",600,0,[\"LuckyCats\",\"HollywoodGlamour\",\"LadyGodiva\",\"SirenSong\",\"RajasHarem\",\"ZooTrip\",\"LadyOfRio\",\"Midsummer\"],5000,15,30,5,1,15,1,3,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Virgo Stellar Tournament\",900,1,[\"Elves\",\"CleopatrasFortune\",\"LittleRedRidingHood\",\"DiaMuertos\",\"ArabianNights\",\"WizardOfOz\",\"TwelfthNight\",\"SultansStory\"],15000,25,45,5,1,20,1,4,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Andromeda Tournament\",1200,2,[\"RockCity\",\"RomeoAndJuliet\",\"UnicornLegends\",\"HotCash\",\"RevolutionaryWar\",\"RobinHood\",\"Monuments\",\"HenryV\"],35000,30,55,5,1,25,2,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.BrillianceOfBaroque)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"LordOfMagic\",\"MonteCarlo\",\"LordsLadies\",\"ThreeKingdoms\",\"LittleRedRidingHood\",\"LadyGodiva\",\"Midsummer\",\"HollywoodGlamour\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"KittyGlitz\",\"Pinocchio\",\"PrairiePassion\",\"DiaMuertos\",\"UnicornLegends\",\"RomeoAndJuliet\",\"Elves\",\"LuckyCats\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"Cyrano\",\"Caesar\",\"HotCash\",\"CleopatrasFortune\",\"RockCity\",\"SultansStory\",\"HenryV\",\"FatherOfTheGods\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.VirtuallyImmoral)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PrizedPups\",\"Pinocchio\",\"KittyGlitz\",\"LordOfMagic\",\"FruitSlots\",\"OneHotPenny\",\"Rapunzel\",\"SwanLake\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"HeavensCeiling\",\"AmericaTheBeautiful\",\"Cyrano\",\"LordsLadies\",\"DiamondsAreForever\",\"SultansStory\",\"TwelfthNight\",\"RichardIII\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"ReelInked\",\"CleopatrasFortune\",\"FatherOfTheGods\",\"DiaMuertos\",\"GemFortune\",\"HenryV\",\"HotCash\",\"HollywoodGlamour\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.TwistedLove)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"BlazingWest\",\"Caesar\",\"Elves\",\"BenjaminFranklin\",\"HeavensCeiling\",\"OfficeAffairs\",\"OneHotPenny\",\"RomeoAndJuliet\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"Sushi7\",\"LadyOfRio\",\"LittleRedRidingHood\",\"UnicornLegends\",\"ZooTrip\",\"DiaMuertos\",\"LadyGodiva\",\"LordsLadies\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"AncientWonders\",\"Hamlet\",\"RockCity\",\"WhiteWhalesWinnings\",\"LuckyCats\",\"FruitSlots\",\"HotCash\",\"Rapunzel\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.BrutalityOfFate)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"BellesAndSpells\",\"RajasHarem\",\"PrairiePassion\",\"Beethoven\",\"Hunchback\",\"KissOfARose\",\"LoveSick\",\"OfficeAffairs\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"TheKingpin\",\"RobinHood\",\"BlazingWest\",\"RevolutionaryWar\",\"HenryV\",\"HeavensCeiling\",\"AncientWonders\",\"IndependenceDay\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"OdinsEpic\",\"ArabianNights\",\"Pinocchio\",\"DucksFortune\",\"LuckyWheel\",\"GemFortune\",\"SwanLake\",\"Midsummer\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.TwilightOfEmpires)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"SherlocksQuest\",\"OwlsNest\",\"SwanLake\",\"DiamondsAreForever\",\"Elves\",\"PrairiePassion\",\"RobinHood\",\"PrizedPups\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"RomaniRoads\",\"BellesAndSpells\",\"SultansStory\",\"BenjaminFranklin\",\"Hunchback\",\"TheKingpin\",\"BlazingWest\",\"AncientWonders\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"ReelInked\",\"Caesar\",\"OdinsEpic\",\"HotCash\",\"Hamlet\",\"Cyrano\",\"Tempest\",\"CleopatrasFortune\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.TragedyOfLove)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PandaPlay\",\"FastAndWild\",\"OwlsNest\",\"PrizedPups\",\"RomeoAndJuliet\",\"PrairiePassion\",\"Maan\",\"HollywoodGlamour\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"BlueBadges\",\"TheKingpin\",\"RomaniRoads\",\"RockCity\",\"BellesAndSpells\",\"MonteCarlo\",\"MayanRevenge\",\"OfficeAffairs\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"RichardIII\",\"SherlocksQuest\",\"BlazingWest\",\"ReelInked\",\"IndependenceDay\",\"OdinsEpic\",\"TwelfthNight\",\"Sushi7\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.MonstersOfId)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"PlunderDownUnder\",\"MagicShow\",\"BlueBadges\",\"FastAndWild\",\"PrizedPups\",\"ReelInked\",\"OwlsNest\",\"SeasonsRiches\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"TheKrakenUnleashed\",\"SuperForce\",\"SlotsOfFish\",\"SherlocksQuest\",\"HeavensCeiling\",\"Sushi7\",\"CityOfGold\",\"BlazingWest\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"TheKingpin\",\"OdinsEpic\",\"ValkyriesFlight\",\"RomaniRoads\",\"WingsOfThePhoenix\",\"ClassicClassroom\",\"AtlantisLegends\",\"BellesAndSpells\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.GorgonsGaze)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"GoldGrabber\",\"WhiteWhalesWinnings\",\"MayanRevenge\",\"Othello\",\"KittyGlitz\",\"LadyOfRio\",\"Pinocchio\",\"LoveSick\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"SlotCars\",\"MonteCarlo\",\"SlotsOfFish\",\"ClassicClassroom\",\"LuckyWheel\",\"SultansStory\",\"DucksFortune\",\"FruitSlots\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"RoundTable\",\"MonetsGarden\",\"TheKingpin\",\"TheKrakenUnleashed\",\"Monumental\",\"MoneyExpress\",\"MaraudersLoot\",\"WizardOfOz\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.WondersOfSeti)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"Lucky777\",\"GiftsOfTheGods\",\"Sushi7\",\"Beethoven\",\"KittyGlitz\",\"GemFortune\",\"WatersOfLife\",\"SlotsOfFish\"],50000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"DemolitionSpins\",\"AtlantisLegends\",\"MedusasTreasure\",\"TwelfthNight\",\"SherlocksQuest\",\"MarcoPolo\",\"OneHotPenny\",\"BoyWizardsWinnings\"],150000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"SuperForce\",\"HerosJourney\",\"KingKong\",\"Cyrano\",\"RichardIII\",\"DoubleDiamonds\",\"Midsummer\",\"Elves\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d2);
				}
				else if(SlotsApp.umbrellaGame == UmbrellaGames.GameNames.SpinIt)
				{
					// Sapphire
					d0.loadJSON("[\"Nebula Tournament\",1200,0,[\"MaraudersLoot\",\"MummysCurse\",\"RomaniRoads\",\"SlotsNoir\",\"ValkyriesFlight\",\"FightingFires\",\"WildCats\",\"BoyWizard\"],200000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d0);
					// Emerald
					d1.loadJSON("[\"Stellar Tournament\",1500,1,[\"AliceInWonderland\",\"ShadesOfSeduction\",\"JungleBook\",\"JeffersonsHistory\",\"Othello\",\"LittleMermaid\",\"MonstersFury\",\"HeavensCeiling\"],250000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d1);
					// Ruby
					d2.loadJSON("[\"Andromeda Tournament\",2100,2,[\"IndependenceDay\",\"KingKong\",\"SherlocksQuest\",\"BelleBeast\",\"TheSonnets\",\"FeelingLucky\",\"HotCash\",\"TheKrakenUnleashed\"],350000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],250000000]");
					tourneyDefs.Add(d2);
					// Topaz
					var d3 = new BYOCTournamentDef();
					d3.loadJSON("[\"Constellation Tournament\",420,3,[\"AntiguaAdventures\",\"LoveOnTheLam\",\"CentaursRealm\",\"ClassicClassroom\",\"RobinHood\",\"WhiteWhalesWinnings\",\"MedusasTreasure\"],70000,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d3);
					// Amethyst
					var d4 = new BYOCTournamentDef();
					d4.loadJSON("[\"Aurora Tournament\",600,4,[\"WizardOfOz\",\"BellesAndSpells\",\"SuperForce\",\"SwanLake\",\"MayanRevenge\",\"DiamondsAreForever\",\"AtlantisLegends\"],100000,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d4);
					// Opal
					var d5 = new BYOCTournamentDef();
					d5.loadJSON("[\"Epoch Tournament\",720,5,[\"CityOfGold\",\"LoveSick\",\"PetPrize\",\"BlueBadges\",\"SlotsOfFish\",\"TheKingpin\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d5);
					// Diamond
					var d6 = new BYOCTournamentDef();
					d6.loadJSON("[\"Solara Tournament\",900,6,[\"KingLear\",\"MysticalHieroglyphs\",\"MachuPicchu\",\"RichardIII\",\"Maan\",\"EyeOfRa\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d6);
				}
				else if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.XTPresidential)
				{
					// Fire queen Tournament
					d0.loadJSON("[\"Fire Queen Tournament\",1200,0,[\"KittyGlitz\",\"CleopatrasFortune\",\"UnicornLegends\",\"LadyOfRio\",\"MayanRevenge\",\"SultansStory\"],5000,15,30,5,1,25,1,2,3,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Jupiter Five Tournament\",1500,1,[\"WolfWild\",\"GemFortune\",\"HerosJourney\",\"FatherOfTheGods\",\"RockCity\"],15000,25,45,5,1,25,1,4,4,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Red Admiral Tournament\",2100,2,[\"FruitSlots\",\"MoneyExpress\",\"FreakinRich\",\"LuckyWheel\",\"DucksFortune\",\"WhiteWhalesWinnings\"],35000,30,55,5,1,30,1,5,6,[25,25,25,10,5,10],25000000]");
					tourneyDefs.Add(d2);
				}
				else if (SlotsApp.umbrellaGame == UmbrellaGames.GameNames.UnitedExperience)
				{
					d0.loadJSON("[\"United Tournament\",420,0,[\"HillaryClinton\",\"BillClinton\",\"TheObamas\",\"StarSpangledBanner\",\"VeteransDay\",\"FDR\",\"MemorialDay\"],70000,25,60,5,1,10,1,3,2,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d0);
					d1.loadJSON("[\"Pollsters Tournament\",600,3,[\"Trump\",\"FreedomWilds\",\"AmericaTheBeautiful\",\"GeorgeBush\",\"Monumental\",\"Nixon\",\"RonaldReagan\"],100000,30,55,5,1,25,2,4,4,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d1);
					d2.loadJSON("[\"Inaugural Tournament\",720,4,[\"JohnKennedy\",\"AbrahamLincoln\",\"IndependenceDay\",\"RevolutionaryWar\",\"ThomasJefferson\",\"BenjaminFranklin\",\"CivilWar\",\"GeorgeWashington\"],120000,15,30,5,1,15,1,3,4,[10,40,25,10,5,10],250000000]");
					tourneyDefs.Add(d2);
				}
			}
	
		}
	}
	
	// lookup a tournament assigned to this machine
	public BYOCTournament getTournamentForMachine(string machineName)
	{
		// Dictionary.ContainsKey throws on a null key, so null is answered here instead.
		if (machineName == null)
			return null;

		if( activeTourneys.ContainsKey(machineName) ) return  activeTourneys[machineName];
		return null;
	}
	
	public List<BYOCTournament> getTournamentList()
	{
		// Returns the live list, so callers see later changes and any change they make affects the
		// manager.
		return activeTourneysList;
	}
	
	// cash in a spin
	public void playRound(decimal spent, decimal won)
	{			
		/// are we even playing in a tournamemnt
		if(!activeTourneys.ContainsKey(LevelManager.currentLevelName) )
		{
			return;
		}
			
		BYOCTournament t = activeTourneys[LevelManager.currentLevelName];
		// Only the amount won adds to the player's score; the amount spent goes to the prize
		// through incPrize.
		t.playerScore += won;
		// firstPlayed is set on the first scored spin only, and the end-of-tournament analytics
		// measure play time from it.
		if( t.firstPlayed == DateTime.MinValue ) t.firstPlayed = DateTime.Now;
		t.lastMachinePlayed = LevelManager.currentLevelName;
		
		t.incPrize(spent);
		
		// Attempts a save on every spin; storeData's five-second throttle limits the actual
		// writes.
		storeData();
	}

	public List<BYOCTournament> getFinishedTourneys()
	{
		return finishedTourneys;
	}

	public void clearFinishedTourney(BYOCTournament t)
	{
		// A payout above zero adds one to the player's tournament win count before the tournament
		// is dropped from the finished list.
		if(t.getPlayerPayout() > new decimal(0))
		{
			App.Player.Properties.TournamentWins += new decimal(1);
		}
		finishedTourneys.Remove(t);
	}

	public void debugSpeedUpTourneys()
	{
		// Staggers end times 15 seconds apart in list order: with three active tournaments they
		// end in 30, 45 and 60 seconds.
		int time = 30;
		foreach(BYOCTournament t in activeTourneysList )
		{
			t.timeEnd = DateTime.Now.AddSeconds(time);
			time += 15;
		}
	}

#region Notification on quit or pause to remind player to return to the game

	public void OnApplicationPause( bool pauseStatus ) // only unity event along with onquit. neither seems to be 100% reliable
	{
		// Schedules the reminder only when the app goes into pause, not when it resumes.
		if ( pauseStatus )
		{
			ScheduleReminderNotification();
		}
	}
	
	public void OnApplicationQuit( ) // only unity event along with onquit. neither seems to be 100% reliable
	{
		ScheduleReminderNotification();
	}

	void ScheduleReminderNotification()
	{
		// No reminder while a purchase is in progress.
		if (InAppPurchasesManager.inPurchaseIntent)
		{
			return;
		}
		
		// local notifications for active tourneys
		BYOCTournament tourneyEndingSoonest = null;

		// search through all tourneys for the one ending soonest
		foreach (BYOCTournament t in activeTourneysList)
		{
			// if the tournament hasn't expired yet,
			// the player currently has a payout
			// and they have played on a machine in it
			if ( t.timeEnd.CompareTo( DateTime.Now ) > 0 && 
				t.getPlayerPayout() > new decimal( 0 ) &&
				t.lastMachinePlayed != null &&
			    !t.abandoned)
			{
				// Keeps the tournament that ends soonest among those the player is placing in and
				// has played.
				if (tourneyEndingSoonest == null || t.timeEnd < tourneyEndingSoonest.timeEnd)
				{
					tourneyEndingSoonest = t;
				}
			}
		}

		// if we found one
		if (tourneyEndingSoonest != null)
		{
			// Minutes left are measured from five seconds ahead, matching the notification time
			// below.
			var ts = tourneyEndingSoonest.timeEnd - DateTime.Now.AddSeconds(5);
			// At least 1 minute is shown. The format rounds to a whole number with group
			// separators: 12.6 becomes "13" and 1234.2 becomes "1,234".
			var timeText = Math.Max(ts.TotalMinutes, 1).ToString("##,##0");
			var displayText = string.Format(Localization.Localize("LN_TOURNAMENT_REMINDER", "WAIT! You are {0} with {1} min left in the Tournament!"), Ordinal.GetOrdinalFormat(tourneyEndingSoonest.getPlayerPlace()), timeText);
			var notificationImage = tourneyEndingSoonest.lastMachinePlayed;
			DateTime notificationTime = DateTime.UtcNow.AddSeconds(5);
			var custom_push_data = new Dictionary<string, object>();
			// The last played machine name goes in the payload under "scene", along with the
			// notification type value.
			custom_push_data.Add("scene", notificationImage);
			custom_push_data.Add("notification_type", "18");
			LocalNotificationsPlugin.PostNotification(NotificationType.GENERAL, notificationTime, displayText, custom_push_data);
		}
	}

#endregion

}
