/*
 * Wires the wheel button and the plus button to queue the bonus wheel window, and shows the spin
 * count and the wheel timer. On enable it registers click handlers and an "UpdatePlayerStats"
 * notification observer. It then runs SlowUpdate every second, after a random first delay of
 * 0.05–0.3 s. Each tick copies the manager's timer message, and the first tick also loads the spin
 * count. Later stat notifications refresh the count. The plus button sets openStoreFirst before
 * queuing the window.
 */
using System;
using UnityEngine;

public class BonusWheelButton : MonoBehaviour 
{
	public UILabel countLabel;
	public UILabel timerLabel;

	public GameObject button;
	public GameObject plusButton;

	/// <summary>
	/// Register checks this flag, so a second call cannot add the click handlers twice.
	/// </summary>
	private bool isRegistered;
	/// <summary>
	/// Nothing here resets this flag. After re-enabling, the count refreshes only through stat
	/// notifications.
	/// </summary>
	private bool firstUpdate;

	private void OnEnable()
	{
		Register();
		InvokeRepeating( "SlowUpdate", UnityEngine.Random.Range( 0.05f, 0.3f ), 1 );
	}

    private void OnDisable()
    {
        if (BonusWheelManager.Instance == null) { return; }
        UnRegister();
        CancelInvoke("SlowUpdate");
    }

	void SlowUpdate()
	{
		// A missing timer label skips the whole tick, including the first spin-count load.
		if (timerLabel == null) { return; }
		SetTimerLabel( BonusWheelManager.Instance.TimerMessage );

		if (!firstUpdate)
		{
			firstUpdate = true;
			UpdateNumberOfSpins();
		}
	}

	public void SetTimerLabel(string message) { timerLabel.text = message; }

	// Register to receive an event when the player's stats update
	private void Register()
	{
		if( isRegistered ) { return; }
		
		isRegistered = true;

		UIEventListener.Get( button ).onClick 			+= ButtonClicked;
		UIEventListener.Get( plusButton ).onClick 		+= PlusButtonClicked;
		// The notification name matches the UpdatePlayerStats method below, which receives it.
		NotificationCenter.DefaultCenter.AddObserver( this, "UpdatePlayerStats" );
	}

	private void UnRegister()
	{
		isRegistered = false;

		// These null checks skip unassigned or already destroyed button objects during teardown.
		if( button != null ) UIEventListener.Get( button ).onClick 			-= ButtonClicked;
		if( plusButton != null ) UIEventListener.Get( plusButton ).onClick	-= PlusButtonClicked;
		NotificationCenter.DefaultCenter.RemoveObserver( this, "UpdatePlayerStats" );
	}

	void UpdatePlayerStats( Notification n )
	{
		UpdateNumberOfSpins();
	}

	void UpdateNumberOfSpins( IEventObject ieObject = null )
	{
		UpdateSpinCountLabel( BonusWheelManager.Instance.NumberOfSpins );
	}

	// Displayed the player's spin count
	private void UpdateSpinCountLabel( int count ) { countLabel.text = count.ToString(); }

	private void ButtonClicked( GameObject sender )
	{ 
		BonusWheelManager.Instance.QueShowWindow( true );
	}
	
	// If we clicked the plus button than we want to open the store to the Wheel tab
	private void PlusButtonClicked( GameObject sender ) 
	{
		BonusWheelManager.Instance.openStoreFirst = true;
		BonusWheelManager.Instance.QueShowWindow( true );
	}
}
