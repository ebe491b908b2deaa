/*
 * Each time the object is enabled, shows a random message from the shared settings for its set on
 * a label.
 */
using UnityEngine;

public class RandomMessage : MonoBehaviour {
    public UILabel label;
    public RandomMessageSetting.RMSet displaySet = RandomMessageSetting.RMSet.GamePlay;

    void Awake() {
        if (label == null) {
            label = GetComponent<UILabel>();
        }
        // Zero holds neither set flag, so GamePlay is used.
        if (displaySet == 0) {
            displaySet = RandomMessageSetting.RMSet.GamePlay;
        }
    }

    void OnEnable() {
        if (label == null || RandomMessageSetting.currentSetting == null) {
            return;
        }
        
        label.text = RandomMessageSetting.currentSetting.GetRandomMessageInSet(displaySet);
    }
}
