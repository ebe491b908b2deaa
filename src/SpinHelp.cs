/*
 * For players at level 1 or below, opens a spin-help window after a delay, closes it when a spin
 * starts, and schedules it again after each spin ends. Players above level 1 never register, so
 * nothing happens for them.
 */
using UnityEngine;

public class SpinHelp : MonoBehaviour
{
    public UIPanel spinHelpPanel;

    public float initialShowDelay = 3f;
    public float afterSpinShowDelay = 2f;
    void Start()
    {
        
        if (App.Player.level <= 1)
        {
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinStarted");
            NotificationCenter.DefaultCenter.AddObserver(this, "OnSpinEnded");
            Invoke("showHelp", initialShowDelay);
        }

    }

    void showHelp()
    {


        SlotMachine.SpinType spinType = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.NextToken();



        // The level is checked again because it can rise between scheduling and firing. Help also
        // waits while another window is open or the next spin is free.
        bool shouldShow = App.Player.level <= 1 &&
            OtherWindowsManager.Instance.CurrentActiveWindow == null &&
            spinType != SlotMachine.SpinType.FREESPIN;


        if (shouldShow)
        {
            OtherWindowsManager.Instance.ShowWindow(spinHelpPanel.gameObject);
        }


    }



    void hideHelp()
    {

        NGUITools.SetActive(spinHelpPanel.gameObject, false);

    }

    void OnSpinStarted()
    {
        // Cancels any pending showHelp so the help can't appear in the middle of a spin.
        CancelInvoke();
        hideHelp();
    }

    void OnSpinEnded()
    {
        CancelInvoke();
        SlotMachine machine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine;
        // Adds 2 seconds when free spins have just ended. For example, with the default
        // afterSpinShowDelay of 2 that gives 4 seconds, otherwise 2.
        float extraDelay = (machine.spinType == SlotMachine.SpinType.FREESPIN && machine.NextToken() != SlotMachine.SpinType.FREESPIN) ? 2f : 0f;
        Invoke("showHelp", afterSpinShowDelay + extraDelay);
    }
}
