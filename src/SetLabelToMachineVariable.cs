/*
 * Writes one chosen slot machine value into the UILabel on the same object. It refreshes once at
 * Start, on spin start and spin end notifications, and on every enable after the first.
 * UpdateLabel picks the value from the selected enum entry. The multiplier and line count depend
 * on the machine type, and the Atlantis values come from a machine reference that is cast on
 * demand. Spin observers are registered in Awake, so the two spin refresh flags only matter if
 * they are set before Awake runs.
 */
using UnityEngine;

public class SetLabelToMachineVariable : MonoBehaviour
{
	public enum MachineVariables
	{
		LastWin,
		FreeSpinsRemaining,
		FreeSpinsTotalCredits,
		CreditWinningsMult,
		AtlantisTotalFreespinBonusSymbols,
		AtlantisTotalFreespinPayout,
		FreeSpinsGained,
		CreditWinningMultNoX,
		LinesPlayed,
		RespinsRemaining,
	};
	public MachineVariables machineVariable = MachineVariables.LastWin;
	UILabel label = null;

	// When to refresh?
	[Header("When to refresh:")]
	public bool refreshOnSpinStarted = true;
	public bool refreshOnSpinEnded = true;	
	public bool refreshOnEnable = true;
	
	AtlantisSlotMachine _atlantisMachine;
	
	/// <summary>
	/// Skips the OnEnable refresh on the first enable, since Start already updates the label once.
	/// </summary>
	bool firstEnable = true;
	public AudioClip updateCountSound;

	/// <summary>
	/// Casts the engine's machine on first access and caches it; if the cast fails the field stays
	/// null and the cast is tried again on each access.
	/// </summary>
	AtlantisSlotMachine atlantisMachine
	{
		get
		{
			if ( _atlantisMachine == null )
			{
				_atlantisMachine = SlotsEngine.Instance.machine as AtlantisSlotMachine;
			}
			return _atlantisMachine; 
		}
	}
	
	void Awake()
	{
		label = GetComponent<UILabel>();	
	
		if ( refreshOnSpinStarted )
		{
			NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinStarted" );	
		}
		if ( refreshOnSpinEnded )
		{
			NotificationCenter.DefaultCenter.AddObserver( this, "OnSpinEnded" );
		}
	}
	
	void Start()
	{
		UpdateLabel();
	}
	
	void OnEnable()
	{
		if ( !firstEnable && refreshOnEnable )
		{
			UpdateLabel();
		}
		
		firstEnable = false;
	}
	
	void UpdateLabel ()
	{
		switch ( machineVariable )
		{
						case MachineVariables.LastWin:
								label.text = SlotsEngine.Instance.machine.lastWin.ToString( Game.numberFormatInt );
								break;
			case MachineVariables.FreeSpinsRemaining:
				label.text = SlotsEngine.Instance.machine.GetTokenCount( SlotMachine.SpinType.FREESPIN ).ToString();
				break;

			case MachineVariables.FreeSpinsTotalCredits:
				label.text = SlotsEngine.Instance.machine.totalFreespinPayout.ToString( Game.numberFormatInt );
				break;

			case MachineVariables.CreditWinningsMult:
				// Prefixed with X, so a multiplier of 3 shows "X3"; CreditWinningMultNoX shows
				// just "3".
				label.text = "X" + GetMultiplier( SlotsEngine.Instance.machine.type );
				break;

			case MachineVariables.AtlantisTotalFreespinBonusSymbols:
				// Compares against the current label text before overwriting it, so the count
				// sound plays only when the shown number actually changes.
				if ( label.text != atlantisMachine.totalFreespinBonusSymbols.ToString() )
				{
					MonoSingleton<SlotsSounds>.Instance.PlaySound( updateCountSound, "UI" );
				}
				label.text = atlantisMachine.totalFreespinBonusSymbols.ToString();
				break;

			case MachineVariables.AtlantisTotalFreespinPayout:
				label.text = atlantisMachine.totalFreespinPayout.ToString();
				break;

			case MachineVariables.FreeSpinsGained:
				label.text = "+" + SlotsEngine.Instance.machine.freespinsGained;
				break;
				
			case MachineVariables.CreditWinningMultNoX:
				label.text = GetMultiplier( SlotsEngine.Instance.machine.type ).ToString();
				break;

            case MachineVariables.LinesPlayed:
                label.text = GetLinesPlayed( SlotsEngine.Instance.machine.type ).ToString();
                break;
			case MachineVariables.RespinsRemaining:
				label.text = SlotsEngine.Instance.machine.GetTokenCount( SlotMachine.SpinType.RESPIN ).ToString();
				break;
		}
	}
	
	int GetMultiplier( SlotMachine.MachineType machineType )
	{
		switch ( machineType )
		{
			case SlotMachine.MachineType.Knight:
				// Knight and Pyramid machines keep their own multiplier fields, so the engine's
				// machine is cast to the matching subclass.
				KnightSlotMachine machine = (KnightSlotMachine)SlotsEngine.Instance.machine;
				return machine.colosseumMult;
			case SlotMachine.MachineType.Pyramid:
				PyramidSlotMachine pyramidMachine = (PyramidSlotMachine)SlotsEngine.Instance.machine;
				return pyramidMachine.freegameMult;
			default:
				// Other machines use the engine's creditWinningsMult through its text form, which
				// must parse as a whole number.
				return int.Parse(SlotsEngine.Instance.machine.creditWinningsMult.ToString());
		}
	}
	
	int GetLinesPlayed( SlotMachine.MachineType machineType )
	{
		switch ( machineType )
		{
			// Catapult machines report their own line count; every other type uses the engine's
			// selected line level.
			case SlotMachine.MachineType.Catapult:
                var machine = (CatapultSlotMachine)SlotsEngine.Instance.machine;
                return machine.numberOfLines;
			default:
				return SlotsEngine.Instance.machine.lineLevelSelection;
		}
	}

	void OnSpinStarted( Notification notification )
	{
		UpdateLabel();
	}
	
	void OnSpinEnded( Notification notification )
	{
		UpdateLabel();
	}	
}
