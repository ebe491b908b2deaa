// The rewarded-video offers (SponsorPay). No offer network is linked into this build, so there are no
// offers: a request to watch one reports back, on the next frame, that none was watched.
using System;
using System.Collections;
using UnityEngine;

public class SponsorPayPlugin : MonoBehaviour
{
	private static SponsorPayPlugin instance;
	private static bool fetching;

	public static bool OffersAvailable { get; private set; }

	public static SponsorPayPlugin Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("SponsorPayPlugin");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<SponsorPayPlugin>();
			}
			return instance;
		}
	}

	// Whether a fetch of offers is still running.
	public static bool Fetching()
	{
		return fetching;
	}

	// Asks for a video; done(true) once one was watched to the end, done(false) when none could be.
	public void SubscribeToDownload(Action<bool> done)
	{
		StartCoroutine(Answer(done));
	}

	private IEnumerator Answer(Action<bool> done)
	{
		fetching = true;
		yield return null;
		fetching = false;
		OffersAvailable = false;
		if (done != null)
		{
			done(false);
		}
	}
}
