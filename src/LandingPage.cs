/*
 * Two seconds after Start, and two seconds after each resume from pause, shows target only if
 * pageToOpen is non-empty. LaunchPage opens that URL and hides target.
 */
using System;
using System.Linq;
using UnityEngine;

public class LandingPage : MonoBehaviour {
    public GameObject target;
    string pageToOpen = string.Empty;
    void Start () {
        Invoke ("CheckLandingPage", 2);
    }
    void OnApplicationPause (bool pauseStatus) {      // when we come back from Background, check again
        if (pauseStatus == false) {
            Invoke ("CheckLandingPage", 2);
        }
    }
    void CheckLandingPage () {
        NGUITools.SetActive(target, !String.IsNullOrEmpty(pageToOpen));
    }
    void LaunchPage() {
        Application.OpenURL(pageToOpen);
        NGUITools.SetActive(target, false);
    }
}
