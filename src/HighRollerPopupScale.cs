using UnityEngine;
using Wellezo.Slots.Core;

///<summary>
/// Place this script on a UIPopupList GameObject to change the text scale upon Start() to a HighRoller value if enabled.
///</summary>
[RequireComponent(typeof(UIPopupList))]
public class HighRollerPopupScale : MonoBehaviour 	
{	
	
	[SerializeField] private float normalTextScale = 0.7f;
	[SerializeField] private float highRollerTextScale = 0.58f;
	
	void Start()
	{
		// Falls back to false when FD cannot answer, giving the normal scale.
		if(FD.Execute<HighRollerManager, bool>("isHighRollerEnabled", false))
		{
			this.GetComponent<UIPopupList>().textScale = highRollerTextScale;
		}
		else
		{
			this.GetComponent<UIPopupList>().textScale = normalTextScale;
		}
	}
}
