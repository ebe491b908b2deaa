using System;
using System.Globalization;
using pririto.storage;

/// <summary>
/// A jackpot shared by all players: every client seeds the same Random and walks the same schedule
/// from a fixed epoch, so values agree without a server.
/// </summary>
public class ProgressiveJackpot
{
  #region Private Fields

  /// <summary>
  /// Fixed epoch for the schedule. Changing it or Seed shifts every client's jackpot cycle.
  /// </summary>
  private DateTime DAWN_OF_TIME = DateTime.Parse("06/01/2013 12:00:00", CultureInfo.InvariantCulture);
  private DateTime _currentJackpotStart;
  private bool _firstCalculation = true;
  private double _lastCalculationSeconds;
  private int _jackpotInterval;
  private int _framesTilRecalc = 30;
  private int Seed = 1234567;

  private System.Random _random;
  private DateTime _lastUpdate;
  private int _lastRecalcFrame = 0;
  private decimal _betMultiplier = new decimal(1);
  private decimal _jackpotLevelMultiplier = new decimal(1);

  // fields calculated and cached at recalc time, do not use these directly when setting or accessing from Game/UI
  private decimal _baseValue;
  private bool _five_x_special;
  private decimal _totalValue;
  private decimal _claimedTotalValue;
  private string _totalMinBetMultText = string.Empty;
  private string _totalText = string.Empty;

  #endregion

  public string Name { get; private set; }

  // RATE is the increment, or amount by which a jackpot grows every second. The first value is the low end of the range,
  // and the second value is the high end. A random value within this range will be chosen every second.
  static int[] RATE;
  // RESET determines how long a jackpot stays active before it resets to its initial value. Once again, the first value
  // in the array is the low end of the range and the second is the high end.
  static int[] RESET;
  private int INITIAL;

  private static bool _initOnce = false;
  
  public ProgressiveJackpot(string name, int seed = 1234567, int initial = 0, bool highroller = false)
  {
    Name = name;
    Seed = seed;
    INITIAL = initial;
    isHighRoller = highroller;
  }

  public bool isHighRoller { get; private set; }
  public decimal BaseValue { 
    get
    {
      RequestRecalc();
      return _baseValue;
    }
  }
  
  public decimal BetMultiplier 
  { 
    get
    { 
      RequestRecalc(); 
      return _betMultiplier;
    }
  }
  
  public bool Five_X_Special 
  { 
    get
    { 
      RequestRecalc(); 
      return _five_x_special;
    }
  }
  
  public decimal EconomyMultiplier { get { return ((decimal)Economy.initialCredits) / 500; } }
  private decimal JackpotLevelMultiplier 
  { 
    get
    { 
      RequestRecalc();
      return _jackpotLevelMultiplier;
    }
  }
  
  public decimal TotalValue 
  { 
    get
    {  
      RequestRecalc(); 
      return _totalValue;
    }
  }
  
  public string TotalMinBetMultText 
  {
    get
    {
      RequestRecalc();   
      return _totalMinBetMultText;
    }
  }

  public string TotalText
  {
    get
    {
      RequestRecalc();
      return _totalText;
    }
  }
  
  public decimal ClaimedTotalValue 
  { 
    get
    {
      return _claimedTotalValue;
    }
  }

	/// <summary>
	/// Value for a given bet level, with the 5x sale applied but not the idol bonus. A bet
	/// multiplier below 1 is raised to 1.
	/// </summary>
	public decimal jackpotTotalForBetLevel(decimal betLevel)
	{
		RequestRecalc();

    return _baseValue * EconomyMultiplier * (_five_x_special ? 5 : 1 )
         * Math.Max(Economy.getJackpotMultiplierForBetLevel(betLevel, isHighRoller), 1) 
				 * _jackpotLevelMultiplier;
	}

	/// <summary>
	/// Display text for one jackpot level; a combined multiplier above 1 is shown as a prefix, e.g.
	/// 5 and idol 2 gives "(10x) ".
	/// </summary>
	public string jackpotTextForJackpotLevel(int jackpotLevelIndex)
	{
		RequestRecalc();

		var result = string.Empty;

		var displayValue = _baseValue * Math.Max(_betMultiplier, 1) * EconomyMultiplier
		                                * Game.jackpotLevels[jackpotLevelIndex].multiplier;

		var idolJackpotMultiplier = (_five_x_special ? 5 : 1) * Math.Max(Economy.idolBonusMult, 1);

		if (idolJackpotMultiplier > 1)
		{
			result = "(" + string.Format("{0}", idolJackpotMultiplier) + "x) ";
		}
		
		result += displayValue.ToString(Game.numberFormatInt);

		return result;
	}

  /// <summary>
  /// Loads RATE and RESET once per process from the knobs config, then restarts the schedule.
  /// Returns false while storage is missing, when the feature is disabled, or on any parse error.
  /// </summary>
  public bool DataReady()
  {
    try
    {
      if (!_initOnce)
      {
        if (App.Storage == null)
        {
          return false;
        }

        var knobsModel = (KnobsModel)App.Storage.getData("knobs");
        var pj = knobsModel.getProgressiveJackpotConfiguration();

        if (!pj.getBool("enabled"))
        {
          return false;
        }

        var rateIn = pj.getList("rate");
        var resetIn = pj.getList("reset");

        var rateCount = rateIn.Count;
        var resetCount = resetIn.Count;
        RATE = new int[rateCount];
        RESET = new int[resetCount];

        for (int i = 0; i < rateCount; i++)
        {
          RATE[i] = int.Parse(rateIn[i].ToString());
        }

        for (int i = 0; i < resetCount; i++)
        {
          RESET[i] = int.Parse(resetIn[i].ToString());
        }

        _initOnce = true;
      }

      _lastUpdate = DateTime.UtcNow;
      _firstCalculation = true;
      CalcJackpot();
      
      return true;

    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogException(e);
      return false;
    }
  }
  
  
  
  /// <summary>
  /// Throttles recalculation by frame count: the first call waits 30 frames from frame 0, and later
  /// calls need at least 2 frames between them.
  /// </summary>
  private void RequestRecalc()
  {
    // to prevent thrashing, only actually recalc every OCCASIONALLY-ish frames, since UnityEngine.Time.deltaTime was inconsistent
    if (UnityEngine.Time.frameCount - _lastRecalcFrame < _framesTilRecalc)
      return;
    
    CalcJackpot();
    _lastRecalcFrame = UnityEngine.Time.frameCount;   
    _framesTilRecalc = 2;       // after first recalc, update every TWO frames (was 30)
  }
  
  private void CalcJackpot()
  {
    try
    {
      if (_firstCalculation)
      {
        // Reseeding replays the same sequence from the epoch, so the interval walk and accumulated
        // value come out the same on every client.
        _random = new Random(Seed);

        // determine where in the jackpot lifespan we are
        TimeSpan timeSpent = DateTime.UtcNow - DAWN_OF_TIME;
        _lastCalculationSeconds = Math.Floor(timeSpent.TotalSeconds);
        // first pick a random jackpot interval
        if (RESET == null || RESET.Length < 2)
        {
          return;
        }

        // Random.Next has an exclusive upper bound, so adding 1 makes RESET[1] itself a possible
        // interval.
        var resetUpperBound = RESET[1] + 1;
        _jackpotInterval = _random.Next(RESET[0], resetUpperBound);
        // then keep doing that until we've accounted for all of the time spent
        while (_lastCalculationSeconds >= _jackpotInterval)
        {
          _lastCalculationSeconds -= _jackpotInterval;
          _jackpotInterval = _random.Next(RESET[0], resetUpperBound);
        }
        // when we finally stop, set the jackpot's start date in the past as far as it needs to be
        _currentJackpotStart = DateTime.UtcNow.AddSeconds(_lastCalculationSeconds*-1);
        
        // to get the base value, start with the initial value, then add the random amount for each second in this interval
        _baseValue = INITIAL;
        var rateUpperBound = RATE[1] + 1;
        // Replays one random rate per elapsed second. The random draws are in the same order on
        // every client, so the base value is reproduced exactly.
        for (int i = 0; i < _lastCalculationSeconds; i++)
        {
          _baseValue += _random.Next(RATE[0], rateUpperBound);
        }
        // all set
        _firstCalculation = false;
      }
      
      else
      {
        TimeSpan timePassed = DateTime.UtcNow - _currentJackpotStart;
        // Once the interval has elapsed, the next call reseeds and replays from the epoch to find
        // the new cycle.
        if (timePassed.TotalSeconds >= _jackpotInterval)
        {
          // this is the end of the road, time to determine a new jackpot interval and base value
          _firstCalculation = true;
        }
        else
        {
          var bonusSeconds = Math.Floor(timePassed.TotalSeconds - _lastCalculationSeconds);
          // Catch-up only runs once more than one whole second has piled up since the last step.
          if (bonusSeconds > 1)
          {
            _lastCalculationSeconds += bonusSeconds;
            var rateUpperBound = RATE[1] + 1;
            for (int i = 0; i < bonusSeconds; i++)
            {
              _baseValue += _random.Next(RATE[0], rateUpperBound);
            }
          }
        }
      }

      _five_x_special = DefaultHandler<TimedSalesHandler>.Instance != null && DefaultHandler<TimedSalesHandler>.Instance.IsTimedSaleActive(SaleType.TimedSale1_Jackpot);
      _betMultiplier = Economy.getJackpotMultiplierForBetLevel(SlotsEngine.betLevelSelection, isHighRoller);
      decimal minBetMultiplier = Math.Max(Economy.getJackpotMultiplierForBetLevel(Economy.getBet(0), isHighRoller), 1);
      _jackpotLevelMultiplier = Game.getJackpotLevelMultiplier();
      _totalValue = _baseValue * _betMultiplier * EconomyMultiplier * _jackpotLevelMultiplier;
      // Both strings are rebuilt from scratch on every recalculation.
      _totalText = _totalMinBetMultText = string.Empty;

      var idolJackpotMultiplier = (_five_x_special ? 5 : 1) * Math.Max(Economy.idolBonusMult, 1);

      if (idolJackpotMultiplier > 1)
      {
        _totalText = _totalMinBetMultText = "(" + string.Format("{0}", idolJackpotMultiplier) + "x) ";
      }

      _totalText += _totalValue.ToString(Game.numberFormatInt);
      _totalMinBetMultText += (_baseValue * minBetMultiplier * EconomyMultiplier * _jackpotLevelMultiplier).ToString(Game.numberFormatInt);

      // With a zero total, for example a bet multiplier of 0, the min-bet text is shown instead.
      if (_totalValue == 0)
      {
        _totalText = _totalMinBetMultText;
      }

      // The sale and idol multipliers go into _totalValue only after the text is built; the text
      // shows them as the "(Nx)" prefix instead.
      if (_five_x_special) { _totalValue *= 5; }
      _totalValue *= Math.Max(Economy.idolBonusMult, 1);
    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogException(e);
    }
  }

  
  
  public bool Update()
  {
    try
    {
      _lastUpdate = DateTime.UtcNow;
      return true;
    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogException(e);
      return false;
    }
  }

  /// <summary>
  /// Records the current total as claimed and resets the base to INITIAL. The stored texts read "0"
  /// until the next recalculation.
  /// </summary>
  public void ClaimJackpot()
  {
    try
    {

      Player player = App.Player;

      _claimedTotalValue = _totalValue;
      player.Properties.SyncJackpot = _totalValue;
      
      _baseValue = INITIAL;
      _totalText = "0";
      _totalMinBetMultText = "0";

    }
    catch (Exception e)
    {
      UnityEngine.Debug.LogException(e);
    }
  }	
}
