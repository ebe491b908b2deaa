using UnityEngine;

/// <summary>
/// Sets our position in Awake().
/// </summary>
public class SetPositionOnAwake : MonoBehaviour
{
	public bool localPosition = true;
	
	public Vector3 position = new Vector3(0, 0, 0);
		
	// Use this for initialization
	void Awake()
	{
		// Local position is relative to the parent, while world position ignores the hierarchy.
		if (localPosition)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}
}
