/*
 * Drives the lines button. A tap raises the machine's line selection by one. Holding repeats the
 * increase every linesHoldSpeed seconds after an initial linesInitialHoldTime pause, previewing
 * the new lines each time. The label is filled on the first LateUpdate.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(UIButton))]
public class LinesButton : MonoSingleton<LinesButton>
{
	private UIButton button;
	public UILabel linesLabel;
	public float linesInitialHoldTime = 0.33f;
	public float linesHoldSpeed = 0.1f;
	private bool holdingLines = false;
	private bool heldLines = false;
	private float holdingLinesTimeStart;

	private bool initialized = false;

	public void Awake()
	{
		this.button = base.GetComponent<UIButton>();
	}
	
	private void LateUpdate()
	{
		// Runs once, on the first LateUpdate rather than in Awake.
		if (!initialized)
		{
			initialized = true;
			UpdateLinesLabel();
		}
	}

	public void OnPress(bool isMouseDown)
	{		
		if (isMouseDown)
		{
			OnLinesButtonPress();
		}
		else
		{
			OnLinesButtonReleased();
		}
	}

	public void OnLinesButtonPress()
	{
		if (!this.holdingLines)
		{
			this.holdingLines = true;
			// The start time is pushed into the future, so the first repeat fires after
			// linesInitialHoldTime plus linesHoldSpeed: with the defaults, 0.33 + 0.1 = 0.43 s.
			this.holdingLinesTimeStart = Time.time + this.linesInitialHoldTime;
			StartCoroutine("OnLinesButtonHolding");
		}
	}

	public IEnumerator OnLinesButtonHolding()
	{
		while (this.holdingLines)
		{
			if (Time.time - this.holdingLinesTimeStart < this.linesHoldSpeed)
			{
				yield return null;
			}
			else
			{
				// Repeats stop once the selection reaches numberOfLines, though the coroutine
				// keeps looping until the button is released.
				if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection < MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines)
				{
					this.heldLines = true;

					MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IncrementLines();
					LinesManager.Instance.ShowLinesPreview(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);

					this.holdingLinesTimeStart = Time.time;
					
				}
				yield return null;
			  
			}
		}
		
	}

	public void OnLinesButtonReleased()
	{
		if(this.holdingLines)
		{
			this.holdingLines = false;
		}

		// If the hold has already incremented, release adds nothing. Otherwise the press was a tap
		// and increments once.
		if(!this.heldLines)
		{
			MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IncrementLines();
			LinesManager.Instance.ShowLinesPreview(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection);
		}
		this.heldLines = false;
	}

	public void UpdateLinesLabel()
	{
		if (this.linesLabel == null)
		{
			return;
		}
		
		this.linesLabel.text = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineLevelSelection.ToString();
	}
}
