/*
 * When clicked, switches on each object in activateThese and switches off each object in
 * disableThese, using SetActiveSelf.
 */
using UnityEngine;

public class SplashScreenSkip : MonoBehaviour
{

    public GameObject[] activateThese;
    public GameObject[] disableThese;
    public UIPanel[] fadeOutThese;
    



    public void OnClick()
    {

        for (int i = 0; i < activateThese.Length; i++)
        {

            NGUITools.SetActiveSelf(activateThese[i], true);
        }

        for (int i = 0; i < disableThese.Length; i++)
        {


            NGUITools.SetActiveSelf(disableThese[i], false);
        }

    }


}
