// The anticipation effect of a reel: lights race round the reel's border while it spins towards a
// possible feature.
using UnityEngine;

namespace ReelFX
{
	public class ReelFXTypeReelBorderRacer : ReelFXType
	{
		// The lights, which travel along the border path.
		public Transform[] racers = new Transform[0];
		// Half the width and height of the reel border, in local units.
		public Vector2 halfSize = new Vector2(60f, 180f);
		// Laps per second.
		public float speed = 1f;

		private float lap;

		public override void Play()
		{
			base.Play();
			lap = 0f;
			PlaceRacers();
		}

		void Update()
		{
			lap = Mathf.Repeat(lap + speed * Time.deltaTime, 1f);
			PlaceRacers();
		}

		private void PlaceRacers()
		{
			for (int i = 0; i < racers.Length; i++)
			{
				if (racers[i] != null)
				{
					racers[i].localPosition = PointOnBorder(Mathf.Repeat(lap + (float)i / racers.Length, 1f));
				}
			}
		}

		// The point a fraction t of the way round the rectangle, clockwise from the top left corner.
		private Vector3 PointOnBorder(float t)
		{
			float w = halfSize.x * 2f, h = halfSize.y * 2f;
			float d = t * 2f * (w + h);
			if (d < w) return new Vector3(-halfSize.x + d, halfSize.y, 0f);
			d -= w;
			if (d < h) return new Vector3(halfSize.x, halfSize.y - d, 0f);
			d -= h;
			if (d < w) return new Vector3(halfSize.x - d, -halfSize.y, 0f);
			d -= w;
			return new Vector3(-halfSize.x, -halfSize.y + d, 0f);
		}
	}
}
