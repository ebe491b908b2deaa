/*
 * A one-shot launcher: Setup stores a machine name, and enabling the object launches that machine,
 * through the machine state manager's coroutine when that singleton exists or its static launcher
 * otherwise, then deactivates the object again.
 */
using UnityEngine;

public class ShowSceneTrigger : MonoBehaviour
{

    [SerializeField]
    string machineName;

    void OnEnable()
    {
        ShowMachine();
        NGUITools.SetActive(gameObject, false);
    }

    public void Setup(string machineName)
    {
        this.machineName = machineName;
    }

    void ShowMachine()
    {
        if (string.IsNullOrEmpty(machineName))
        {
            NGUITools.SetActive(gameObject, false);
            return;
        }

        if (MonoSingleton<MachineStateManager_03>.Instance != null)
        {
            MonoSingleton<MachineStateManager_03>.Instance.RunLaunchLevelCoroutine(machineName);
        }
        else
        {
            MachineStateManager_03.LaunchMachineFromAnyScene(machineName);
        }

    }
}
