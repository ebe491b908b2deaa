// A reel effect that makes its widgets pulse between two colours while it plays.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeColorOscilate : ReelFXType
	{
		public Color colorA = Color.white;
		public Color colorB = new Color(1f, 0.85f, 0.3f);
		// Full back-and-forth cycles per second.
		public float frequency = 2f;

		private UIWidget[] widgets = new UIWidget[0];
		private float started;

		public override void Play()
		{
			base.Play();
			widgets = GetComponentsInChildren<UIWidget>(true);
			started = Time.time;
		}

		public override void Stop()
		{
			SetColor(colorA);
			base.Stop();
		}

		void Update()
		{
			float t = (Mathf.Sin((Time.time - started) * frequency * 2f * Mathf.PI) + 1f) * 0.5f;
			SetColor(Color.Lerp(colorA, colorB, t));
		}

		private void SetColor(Color color)
		{
			foreach (UIWidget widget in widgets)
			{
				if (widget != null)
				{
					widget.color = color;
				}
			}
		}
	}
}
