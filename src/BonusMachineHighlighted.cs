/*
 * Moves a highlight marker onto one randomly chosen machine in the bonus machines grid and shows
 * that machine's logo. The name is picked once per enable from LevelManager.levels; the grid is
 * matched by index, so the manager's sprite and texture arrays must line up with levels. Placement
 * runs on enable and again when the MachineLeveling instance becomes available through the
 * callback.
 */
using UnityEngine;

public class BonusMachineHighlighted : MonoBehaviour {

    public SetUISpriteToMachineLogo machineLogoSprite;
    public BonusMachinesManager bonusMachinesManager;
    public Transform rootToMove;
    private LevelManager levelManager;
    private string randomMachineName;
    MachineLeveling machineLevelingInstance;
    void OnEnable() {
        levelManager = (LevelManager)GameObject.FindObjectOfType(typeof(LevelManager));
        machineLevelingInstance = InstantiatorManager.GetInstanceOfType("MachineLeveling", false, onMachineLeveling) as MachineLeveling;
        if (levelManager) {
            randomMachineName = levelManager.levels[Random.Range(0, levelManager.levels.Length)].levelName;
        }
        SetHighlightMachine();

    }
    void onMachineLeveling(Component comp) {
        machineLevelingInstance = comp as MachineLeveling;
        SetHighlightMachine();
    }
    void SetHighlightMachine() {
        levelManager = (LevelManager)GameObject.FindObjectOfType(typeof(LevelManager));
        // Without a LevelManager or MachineLeveling instance nothing moves; the callback retries
        // once the instance exists.
        MachineLeveling machineLeveling = InstantiatorManager.GetInstanceOfType("MachineLeveling") as MachineLeveling;
        if (levelManager && machineLeveling != null) {
            bool found = false;
            for (int i = 0; i < levelManager.levels.Length; i++) {
                Debug.Log("Searching " + levelManager.levels[i].levelName);
                if (levelManager.levels[i].levelName == randomMachineName) {
                    Vector3 position= Vector3.zero;
                    if (bonusMachinesManager.machinesSprite[i]) {
                        position = bonusMachinesManager.machinesSprite[i].transform.parent.position;
                    } else if (bonusMachinesManager.machinesTexture[i]) {
                        position = bonusMachinesManager.machinesTexture[i].transform.parent.position;
                    }
                    rootToMove.transform.position = position;
                    found = true;
                    break;
                }
            }
            if (!found) {
                Debug.LogError("Did not find machine " + randomMachineName + " in LevelManager");
            } else {
                machineLogoSprite.SetLogoToMachine(randomMachineName);
            }
        }
    }
}
