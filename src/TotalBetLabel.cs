/*
 * Writes the machine's current play price into the bet label, either abbreviated through
 * MetricSystem or formatted with Game.numberFormatInt. It refreshes on each enable and once more
 * in the first LateUpdate, then lets an optional LimitIntLabelTextSize on the same object fit the
 * digits.
 */
using UnityEngine;

public class TotalBetLabel : MonoSingleton<TotalBetLabel>
{
	public UILabel betLabel;
	private LimitIntLabelTextSize labelSizeLimiter;
	private bool initialized = false;
	
	public bool converToMetric = true;

	void Awake()
	{
		labelSizeLimiter = this.gameObject.GetComponent <LimitIntLabelTextSize>();
	}
	
	void OnEnable()
	{
		UpdateTotalBet();
	}
	
	void LateUpdate()
	{
		if (!initialized)
		{
			initialized = true;
			UpdateTotalBet();
		}
	}
	
	public void UpdateTotalBet()
	{		
		if (betLabel == null)
		{
			Debug.LogWarning("TotalBetLabel.betLabel is null. This should be null in Main Scene");
			return;
		}
		
		betLabel.text = converToMetric? MetricSystem.Abbreviate(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice, 3, true, true, 1000m) : MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.currentPlayPrice.ToString(Game.numberFormatInt);			
		
		if(labelSizeLimiter != null)
		{
			labelSizeLimiter.checkLabelDigits();
		}
	}
}
