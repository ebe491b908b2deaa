using System.Collections;
using UnityEngine;

public class ClubsCountUpLabel : MonoBehaviour {

#region VARIABLES

    public float countDuration = 2;
    
    //Assign a UILabel
    public UILabel uiLabel;

    //String value to sit before the numerical value
    public string prefixString = "";
    
    //Add any extra formatting to the numerical value
    public string formatString = "#,##0";
    
    //String value to sit after the numerical value
    public string suffixString = "";

    //Delay in seconds before the counter starts running from delayed start
    public float startDelay = 0.0f;

    public decimal startValue = 0; //Debug value, always set starting value before making a coroutine call
    
    public decimal targetValue = 99;

    public iTween.EaseType easeType = iTween.EaseType.easeInOutExpo;

    public bool disableAfterFinished = false;

#endregion

#region MONOBEHAVIOUR_METHODS
	void Start () {

        uiLabel = base.gameObject.GetComponent<UILabel>();

        if ( uiLabel == null )
            uiLabel = base.gameObject.AddComponent<UILabel>();
	}
#endregion

    /// <summary>
    /// Counts up from startValue to val, one step per frame, then writes val exactly.
    /// </summary>
    public IEnumerator SetText(decimal val) {
        Debug.LogError("SetText");
        yield return new WaitForSeconds( startDelay );

        decimal currValue = startValue;
        // The step is at least 180, so small ranges finish in a few frames. For example, 0 to
        // 90000 steps by 500 over 180 frames, and 0 to 900 steps by 180.
        decimal increment = System.Math.Max( 180, ( val - currValue ) / 180 );

        // The last step can overshoot val, so the exact value is written after the loop. If val <=
        // startValue, the loop is skipped.
        while( val > currValue ) {
            uiLabel.text = prefixString + currValue.ToString( formatString ) + suffixString;
            yield return new WaitForEndOfFrame( );
            currValue += increment;
        }

        uiLabel.text = prefixString + val.ToString( formatString ) + suffixString;
    }


    
    //Updates the UI Label with the given value
    private void UpdateCoinLabel( float value ) {
		uiLabel.text = prefixString + value.ToString(formatString) + suffixString;
    }

	private void LabelScoreCounter(decimal targetValue)
	{
		uiLabel.text = targetValue.ToString(formatString);
	}
}
