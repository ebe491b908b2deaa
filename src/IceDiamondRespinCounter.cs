/*
 * Shows the respin count for factory levels in Regular or LightningRewind mode. ShowRespinCounter
 * reveals the group, spin start and spin end refresh the label from RESPIN tokens, and the group
 * hides when the next token is REGULAR. In other modes the handlers return at once.
 */
using UnityEngine;

public class IceDiamondRespinCounter : MonoBehaviour 
{
	
	[SerializeField] UILabel respinCountLabel;
	[SerializeField] GameObject objectToggle;
	
	bool isAccepted = false;
	
	void Start(){
		
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
		NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
		NotificationCenter.DefaultCenter.AddObserver(this, "ShowRespinCounter");		
		// The mode is read once in Start; a later change to the level's mode is not seen here.
		isAccepted = this.IsAcceptedMode ();
	}

	void OnEnable()
	{
		int respins = SlotsEngine.Instance.factory.GetTokenCount( SlotMachine.SpinType.RESPIN );
		// Unlike the handlers, this check ignores the mode: the label shows whenever any respins
		// remain.
		NGUITools.SetActive( this.respinCountLabel.gameObject, respins > 0);
	}

	private void ShowRespinCounter(Notification n){
		
		if( !this.isAccepted ){
			return;
		}
		NGUITools.SetActive (objectToggle, true);
	}
	
	void OnSpinStarted(Notification n){
	
		if( !this.isAccepted ){
			return;
		}
				
		int respins = SlotsEngine.Instance.factory.GetTokenCount( SlotMachine.SpinType.RESPIN );
		SetLabel(respins);
				
	}
	
	
	void OnSpinEnded(Notification n){
		
		if( !this.isAccepted ){
			return;
		}
				
		int respins = SlotsEngine.Instance.factory.GetTokenCount( SlotMachine.SpinType.RESPIN );
		SetLabel(respins);
		
		if(SlotsEngine.Instance.factory.NextToken () == SlotMachine.SpinType.REGULAR){
			NGUITools.SetActive (objectToggle, false);	
		}
		
	}

	private bool IsAcceptedMode(){
		
		if (LevelManager.CurrentLevel.factoryMode == BlazingFactorySlotMachine.FactoryMode.Regular || LevelManager.CurrentLevel.factoryMode == BlazingFactorySlotMachine.FactoryMode.LightningRewind) {
			return true;
		}
		return false;
	}
	
	private void SetLabel(int val){
		
		// The label is only ever shown here, never hidden; a zero count still sets the text to
		// "0".
		if(val > 0){
			NGUITools.SetActive( this.respinCountLabel.gameObject, true);
		}
		
		this.respinCountLabel.text = val.ToString ();
		
	}
}
