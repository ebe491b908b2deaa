// The max bet button: sets the highest bet the machine allows.
using UnityEngine;

public class MaxBetButton : MonoBehaviour
{
	void OnClick()
	{
		SlotsEngine engine = SlotsEngine.Instance;
		if (engine == null || engine.currentGameEvent != null)
		{
			return;
		}
		engine.SetMaxBetLevel();
		NotificationCenter.DefaultCenter.PostNotification(this, "OnBetSelectionChange");
	}
}
