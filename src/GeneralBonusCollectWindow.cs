/*
 * An empty component whose only member is a parameterless constructor.
 */
using UnityEngine;
using pririto.events;

public class GeneralBonusCollectWindow : MonoBehaviour {
    public GeneralBonusCollectWindow() {
    }
}
