using UnityEngine;

public class SaveRotation : MonoBehaviour
{
	public HingeJoint hinge;

	public int SavedIndex
	{
		get{
		// Returns -1 until a level index has been saved under this key.
		return PlayerPrefs.GetInt(uniqueKey, -1);
		}
	}

	public float springForce = 10;

	// define a unique key: multiple saves in a scene will clobber eachother otherwise
	string uniqueKey = "levelIndex";
	
	/// <summary>
	/// Registers for the notification once per instance; Save then runs each time it fires.
	/// </summary>
	void  Awake ()
	{
		// We want to know when the level will start loading, so hook into the OnLevelLoading event
		NotificationCenter.DefaultCenter.AddObserver(this, "OnLevelLoadingSoon");
	}		

	// Seems there are some issues when loading so just save the state when we can
	void OnLevelLoadingSoon()
	{
		Save();
	}

	void Save()
	{
		// Stores the index of the level being left, so it can be read back later through
		// SavedIndex.
		int index = LevelManager.Instance.GetLevelIndex(LevelManager.currentLevelName);
		PlayerPrefs.SetInt(uniqueKey, index);
	}

	/// <summary>
	/// Turns on the hinge spring and aims it at the given angle; the spring struct is copied out,
	/// edited and assigned back, since editing it in place would not reach the joint.
	/// </summary>
	public void RotateHinge(float desiredAngle)
	{
		hinge.useSpring = true;
		JointSpring spring = hinge.spring;
		spring.spring = springForce;
		spring.targetPosition = desiredAngle;
		hinge.spring = spring;
	}
}
