/*
 * Keeps the attached UIButton disabled during free spins: the start and end notifications switch
 * it, and OnEnable sets it from whether the machine's next spin token is a free spin.
 */
using UnityEngine;

[RequireComponent (typeof(UIButton))]
public class DisableButtonDuringFreespins : MonoBehaviour {
	UIButton button;
	
	void Awake(){
        button = gameObject.GetComponent<UIButton>();
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsStart");
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFreeSpinsEnd");
	}

    void OnEnable()
    {
        if (SlotsEngine.Instance.machine.NextToken() == SlotMachine.SpinType.FREESPIN)
        {
            button.isEnabled = false;
        }
        else
        {
            button.isEnabled = true;
        }
    }
	
	void OnFreeSpinsStart(){
        button.isEnabled = false;
    }
	
	void OnFreeSpinsEnd(){
        button.isEnabled = true;
	}
}
