/*
 * Shrinks and moves the lines help grid once at Start when the machine has more than 45 lines.
 */
using UnityEngine;

public class LinesGridHelpScaler : MonoBehaviour
{
    void Start()
    {
        UIGrid mygrid = this.gameObject.GetComponent<UIGrid>();

        if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfLines > 45)
        {
            this.transform.localScale = new Vector3(0.88f, 0.63f, 1.0f);
            this.transform.localPosition = new Vector3(-480.0f, -350.0f, this.transform.localPosition.z);
        }
    }
}
