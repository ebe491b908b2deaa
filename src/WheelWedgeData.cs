/*
 * Displays one wedge of a wheel, either as an amount label over coloured wedge and frame sprites
 * or as jackpot art. It also stores the wedge's angle and highlight angle. The first SetWedge
 * chooses between a plain and a special wedge from uniqueName, and the second always draws a plain
 * wedge from a prepared WheelWedgeSetup.
 */
using UnityEngine;

public class WheelWedgeData : MonoBehaviour {
	
	public UILabel amountLabel;
	public UISprite wedgeSprite;
	public UISprite wedgeFrame;
	public UISprite wedgeJackpot;

	public float angle;
	public float highlightAngle;
	
	/// <summary>
	/// Bundles the arguments of a plain wedge so they can be built ahead of time and applied
	/// together.
	/// </summary>
	public class WheelWedgeSetup
	{
		public string textInput;
		public Color textColor;
		public Color effectColor;
		public Color wColor;
		public Color wFrameColor;
		public float inAngle;
		public float inHighlightAngle;
		
		public WheelWedgeSetup(string textInput, Color textColor, Color effectColor, Color wColor, Color wFrameColor, float inAngle, float inHighlightAngle)
		{
			this.textInput = textInput;
			this.textColor = textColor;
			this.effectColor = effectColor;
			this.wColor = wColor;
			this.wFrameColor = wFrameColor;
			this.inAngle = inAngle;
			this.inHighlightAngle = inHighlightAngle;
		}
	}

	public void SetWedge(float amount, string uniqueName, Color textColor, Color effectColor, Color wColor, Color wFrameColor, float inAngle, float inHighlightAngle, string inTextFormat=null)
	{
		// For the label text, "Jackpot" shows the name itself and a given format is applied to the
		// amount. Otherwise the amount is abbreviated by MetricSystem.Abbreviate.
		if (uniqueName == "Jackpot") { amountLabel.text = uniqueName; }
		else if (inTextFormat != null) { amountLabel.text = string.Format(inTextFormat, amount); }
		else { amountLabel.text = MetricSystem.Abbreviate(System.Convert.ToDecimal(amount), 4, false, false, (1000)); }
		
		// Any non-empty uniqueName swaps the coloured sprites for jackpot art and skips the colour
		// arguments. The label is hidden only for "Jackpot", so other named wedges show their
		// amount over the art.
		if (!string.IsNullOrEmpty(uniqueName))
		{
			wedgeSprite.enabled = false;
			wedgeFrame.enabled = false;
			
			wedgeJackpot.enabled = true;

			amountLabel.enabled = uniqueName != "Jackpot";
		}
		else
		{
			// Colours are applied only to plain wedges.
			amountLabel.color = textColor;
			amountLabel.effectColor = effectColor;
	
			wedgeSprite.color = wColor;
			wedgeFrame.color = wFrameColor;
			wedgeSprite.enabled = true;
			wedgeFrame.enabled = true;
			
			wedgeJackpot.enabled = false;
			
			amountLabel.enabled = true;
		}

		// Angles are stored for every wedge, special or plain.
		angle = inAngle;
		highlightAngle = inHighlightAngle;
	}
	
	public void SetWedge(WheelWedgeSetup wheelWedgeSetup)
	{	
		// This overload has no jackpot path: the label and both sprites are always enabled and the
		// jackpot art is hidden.
		amountLabel.text = wheelWedgeSetup.textInput;
		amountLabel.color = wheelWedgeSetup.textColor;
		amountLabel.effectColor = wheelWedgeSetup.effectColor;
		amountLabel.enabled = true;
		wedgeSprite.color = wheelWedgeSetup.wColor;
		wedgeFrame.color = wheelWedgeSetup.wFrameColor;
		wedgeSprite.enabled = true;
		wedgeFrame.enabled = true;
		wedgeJackpot.enabled = false;
		
		angle = wheelWedgeSetup.inAngle;
		highlightAngle = wheelWedgeSetup.inHighlightAngle;
	}
}
