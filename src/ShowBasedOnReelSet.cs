/*
 * At Start, shows this object when the current level's machine type equals onlyShowIfReelSet.
 * Otherwise it destroys or deactivates the object, depending on destroySelf.
 */
using UnityEngine;

public class ShowBasedOnReelSet : MonoBehaviour
{

    public SlotMachine.MachineType onlyShowIfReelSet;
    public bool destroySelf;
    public bool functionOverride = false;

    public void Start() {
        // When functionOverride is on, onlyShowIfReelSet is ignored. Instead the live engine's
        // machine type is checked against Stacked, with the same choice between destroying and
        // hiding.
        if(functionOverride == true) {
            if(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.type == SlotMachine.MachineType.Stacked) {
                NGUITools.SetActive(gameObject, true);
            }
            else {
                if (destroySelf)
                {
                    NGUITools.Destroy(gameObject);
                }
                else
                {
                    NGUITools.SetActive(gameObject, false);
                }
            }
            return;
        }
        if (LevelManager.CurrentLevel.machineType != onlyShowIfReelSet)
        {
            if (destroySelf)
            {
                NGUITools.Destroy(gameObject);
            }
            else
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
        else
        {
            NGUITools.SetActive(gameObject, true);
        }
    }
}
