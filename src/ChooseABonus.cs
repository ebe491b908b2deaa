/*
 * Runs a pick-one bonus screen for the five-star machine's free spins. On a pick, the chosen
 * button shows the machine's freespinTotalMult and tweens its result into place. The other buttons
 * show rolled values and fade out. When the chosen tween finishes, ShowTotal counts up the payout
 * times the multiplier. After the count, ShowFreeSpinsFinished hides the screen and passes that
 * total to FreeSpinUI.
 */
using UnityEngine;

public class ChooseABonus : MonoBehaviour {
	
	public ChooseBonusButton[] chooseButtons;
	public UILabel winAmount;

	public Transform resultTweenTo;

	public CountUpLabel resultCountUpTotal;

	private FiveStarSlotMachine _fiveStarSlotMachine;
	/// <summary>
	/// Cached cast of the current machine; on failure it logs an error and returns null, and tries
	/// again on the next access.
	/// </summary>
	private FiveStarSlotMachine fiveStarSlotMachine
	{
		get
		{
			if(_fiveStarSlotMachine == null)
			{
				_fiveStarSlotMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as FiveStarSlotMachine;

				if(_fiveStarSlotMachine == null)
				{
					Debug.LogError("Unable to cast machine " + MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type + " as FiveStarSlotMachine");
				}
			}
			
			return _fiveStarSlotMachine;
		}
	}
	
	void Start()
	{
		foreach(ChooseBonusButton but in chooseButtons)
		{
			UIEventListener.Get(but.button.gameObject).onClick += onButtonClicked;
			but.button.isEnabled = true;
		}
	}

	void OnEnable()
	{	
		NGUITools.SetActive(resultCountUpTotal.gameObject, false);
		winAmount.text = fiveStarSlotMachine.totalFreespinPayout.ToString(Game.numberFormatInt) + " x";
		foreach(ChooseBonusButton but in chooseButtons)
		{
			but.button.isEnabled = true;
		}
	}

	void onButtonClicked(GameObject sender)
	{
		// Disabling the collider keeps the picked button from being clicked again.
		sender.collider.enabled = false;

		RandomSet noChoiceSet = new RandomSet();
		noChoiceSet.addIntRange(1,5);
		noChoiceSet.use(fiveStarSlotMachine.freespinTotalMult);

		foreach(ChooseBonusButton but in chooseButtons)
		{
			if(but.button.gameObject == sender)
			{
				NGUITools.SetActive(but.resultLabel.gameObject, true);
				
				 TweenTransform.Begin(but.fallAnimationTween.gameObject, 
			                          0.5f, but.fallTo).delay = 0f;
				but.resultLabel.alpha = 1;
				but.resultLabel.text = "" + fiveStarSlotMachine.freespinTotalMult;	
				
				// Calls ShowTotal on this object when the tween ends, 0.5 + 0.35 s after the pick.
				TweenTransform t = TweenTransform.Begin(but.resultRoot.gameObject, 0.35f, this.resultTweenTo);
				t.delay = 0.5f;
				t.callWhenFinished = "ShowTotal";
				t.eventReceiver = this.gameObject;
				t.method = UITweener.Method.EaseIn;
			}
			else
			{
				Debug.Log("not chosen " + but.name);

				NGUITools.SetActive(but.resultLabel.gameObject, true);
				but.resultLabel.alpha = 0.6f;
				but.resultLabel.text =  "" + noChoiceSet.roll(false);
				but.ResetPosition();
				but.button.isEnabled = false;

				TweenTransform.Begin(but.fallAnimationTween.gameObject, 
				                     0.5f, but.fallTo).delay = 0.3f;
				
				TweenAlpha.Begin(but.resultLabel.gameObject, 0.3f, 0).delay = 0.3f;
			}
		}
	}
	
	void ShowTotal()
	{
		NGUITools.SetActive(resultCountUpTotal.gameObject, true);
		
		if(fiveStarSlotMachine == null)
		{
			Debug.LogError("Not five star!!");
		}
		
		if(resultCountUpTotal == null)
		{
			Debug.LogError("resultCountUpTotal is null. Not five star?");
		}
		
		// For example, a payout of 200 with multiplier 3 passes 600 as the total and 200 as the
		// base payout.
		resultCountUpTotal.SetText(fiveStarSlotMachine.totalFreespinPayout * fiveStarSlotMachine.freespinTotalMult, fiveStarSlotMachine.totalFreespinPayout);

		// Closes the screen 0.3 s after the count-up ends.
		Invoke("ShowFreeSpinsFinished", resultCountUpTotal.countDuration + 0.3f);
	}
	
	void ShowFreeSpinsFinished()
	{
		NGUITools.SetActive(gameObject, false);
		
		MonoSingleton<FreeSpinUI>.Instance.SpinResults(fiveStarSlotMachine.totalFreespinPayout * fiveStarSlotMachine.freespinTotalMult);

	}
}
