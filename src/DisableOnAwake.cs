/*
 * Deactivates its own GameObject in Awake or in Start, as chosen by the doWhen popup string; any
 * other value leaves it active.
 */
using UnityEngine;

public class DisableOnAwake : MonoBehaviour 
{
	[SerializeField,Popup("On Start()","On Awake()")]
	private string doWhen = "On Awake()";

	bool onStart = false;
	
	void Awake()
    {
        if (doWhen == "On Awake()")
        {
       		NGUITools.SetActive(gameObject, false);
		}
    }
	
	void Start()
	{
		if (doWhen == "On Start()")
		{
			NGUITools.SetActive(gameObject, false);
		}
	}
}
