/*
 * In Awake, gives transformToScale a preset local scale for BlazingSevens or FiveStar machines.
 * Any other machine type keeps the existing scale.
 */
using UnityEngine;

public class SlotsHeavenScaleHack : MonoBehaviour
{
    public Transform transformToScale;

    public Vector3 blazingSevensScale = new Vector3(1.5f, 1.5f, 1.5f);

    public Vector3 fiveStarScale = new Vector3(1.07f, 1.07f, 1.07f);

    void Awake()
    {
        if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.BlazingSevens)
        {
            transformToScale.localScale = blazingSevensScale;
        }
        else if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.FiveStar)
        {
            transformToScale.localScale = fiveStarScale;
        }
    }
}
