/*
 * Serves as the scene-wide entry point for flying experience symbols: it launches the flight
 * through WinBoxes, and when a sequence reports its end it checks for a level-up.
 */
using UnityEngine;

public class FlyingExpSymbolHandler : MonoBehaviour
{

	private static FlyingExpSymbolHandler instance;

	public static FlyingExpSymbolHandler Instance
	{
		get
		{
			// The handler is found with FindObjectOfType on first use and then cached; it stays
			// null if the scene has no such object.
			if (null == instance)
			{
				instance = (FlyingExpSymbolHandler)FindObjectOfType(typeof(FlyingExpSymbolHandler));
			}
			return instance;
		}
	}

	public GameObject flyingExpSymbolPrefb;
	public WinBoxes winBoxes;

	public void CreateFlyingEffect(int reel, int pos, Vector3 flyto, string showAmount, GameObject sendReachedEventTo, float flyTime, bool useMidPoint, GoEaseType easeType)
	{
		// Only reel and pos are passed on; the other arguments give way to fixed values: no label,
		// no receiver, 0.62 seconds, midpoint on and QuadIn easing.
		winBoxes.CreateFlyingGenericEffect(flyingExpSymbolPrefb, reel, pos, flyto, string.Empty, null, 0.62f, true, GoEaseType.QuadIn);
	}


	public void OnAnimationEnd(float delay)
	{
		if (delay > 0)
		{
			Invoke("End", delay);
		}
		else
		{
			End();
		}
	}

	private void End()
	{
		// The level-up check runs only when NextToken returns 0.
		if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken() == 0)
		{
			PlayerScore.Instance.CheckForLevelUp();
		}
	}


}
