// The anticipation border lights used when the reel is spinning towards wilds; they race like the
// plain ones in the wild colour.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeReelBorderRacerWild : ReelFXTypeReelBorderRacer
	{
		public Color wildColor = new Color(1f, 0.8f, 0.1f);

		public override void Play()
		{
			foreach (UIWidget widget in GetComponentsInChildren<UIWidget>(true))
			{
				widget.color = wildColor;
			}
			base.Play();
		}
	}
}
