using UnityEngine;

public class TestFeatureDelegator : MonoBehaviour
{
	void OnEnable()
	{
		FD.AddListener<HighRollerManager, int>("toggleHighRollerMode", testListenerA);
		FD.AddListener<HighRollerManager, bool>("toggleHighRollerMode", testListenerB);

		FD.Execute<HighRollerManager>("isHighRollerEnabled");
		FD.Execute<HighRollerManager>("onGetHighRollerJackpot");
		// Nothing is passed, so an action needing parameters returns the default and listeners
		// don't fire.
		FD.Execute<HighRollerManager>("toggleHighRollerMode"); // Added listeners but don't expect them to fire because return definied as int returns no params given
		FD.Execute<HighRollerManager, ProgressiveJackpot>("onGetHighRollerJackpot", null); // won't execute no params given
	}

	private int isHighRollerEnabled(object empty)
	{
		if(empty == null)
		{
			return 22; //won't execute becuase return value is int.
		}
		return 3;
	}

	private void testListenerA(int result)
	{

	}

	private void testListenerB(bool result)
	{
	}
	
	private void testRemove(int blah)
	{
		UnityEngine.Debug.Log("test remove : "+blah);
	}
}
