/*
 * Letterboxes the NGUI root according to screen shape. Start stores the root's height and then
 * sets the layout. Update runs the layout again whenever the pixel size changes, which covers
 * rotation and window resizes. A landscape screen narrower than the landscape cutoff, or a
 * portrait screen narrower than the portrait cutoff, shows the matching letterbox panel and raises
 * the root's manual height. That makes the interface draw smaller, with bars around it. Otherwise
 * both panels are hidden and the base height is used. Every pass ends by messaging the platform
 * manager.
 */
using UnityEngine;

[RequireComponent(typeof(UIRoot))]
public class AspectRatioManager : MonoBehaviour
{
    static bool letterBoxed = false;
    UIRoot uiRoot;

    public UIPanel portraitLetterBoxPanel;
    public UIPanel landscapeLetterBoxPanel;
    int defaultUIRootHeight = 480;

    int lastScreenSizeX;
	int lastScreenSizeY;

    public GameObject platformManager;

    public int landscapeUIRootBaseHeight = 480;
    public float landscapeLetterBoxCutoffRatio = 1.39f;
    public int portraitUIRootBaseHeight = 480;
    public float portraitLetterBoxCutoffRatio = 0.66f;
	public float aspectRatio = 1.333333f;
    

    void Start()
    {
        uiRoot = this.gameObject.GetComponent<UIRoot>();
        defaultUIRootHeight = uiRoot.manualHeight;
        SetAspect();
    }


    void SetAspect()
    {
        // Width over height: a 1024x768 screen gives 1.333, which is below the 1.39 landscape
        // cutoff, so that screen is letterboxed.
        aspectRatio = (float)Screen.width / (float)Screen.height;
        lastScreenSizeX = Screen.width;
        lastScreenSizeY = Screen.height;

        // A square screen fails the strict width test here, so it is judged by the portrait branch
        // instead.
        if (aspectRatio < landscapeLetterBoxCutoffRatio && Screen.width > Screen.height)
        {
            // Letter Box Landscape

            letterBoxed = true;
            if (portraitLetterBoxPanel) NGUITools.SetActive(portraitLetterBoxPanel.gameObject, false);
            if (landscapeLetterBoxPanel) NGUITools.SetActive(landscapeLetterBoxPanel.gameObject, true);

            // Each 0.01 of ratio below the cutoff adds 5 units. With a ratio of 1.333, (1.39 -
            // 1.333) * 500 ≈ 28, so the height is 480 + 28 = 508 with the default base.
            float modifyHeight = (landscapeLetterBoxCutoffRatio - aspectRatio) * 500;
            uiRoot.manualHeight = landscapeUIRootBaseHeight + (int)modifyHeight;
        }
        else if (aspectRatio < portraitLetterBoxCutoffRatio && Screen.height >= Screen.width)
        {
            // Letter Box Portrait

            letterBoxed = true;
            if (landscapeLetterBoxPanel) NGUITools.SetActive(landscapeLetterBoxPanel.gameObject, false);
            if (portraitLetterBoxPanel) NGUITools.SetActive(portraitLetterBoxPanel.gameObject, true);

            // Portrait uses twice the landscape scale. A ratio of 0.5625 gives (0.66 - 0.5625) *
            // 1000 = 97.5, truncated to 97, so the height is 577 with the default base.
            float modifyHeight = (portraitLetterBoxCutoffRatio - aspectRatio) * 1000;
            uiRoot.manualHeight = portraitUIRootBaseHeight + (int)modifyHeight;
        }
        else
        {
            letterBoxed = false;
            if (portraitLetterBoxPanel) NGUITools.SetActive(portraitLetterBoxPanel.gameObject, false);
            if (landscapeLetterBoxPanel) NGUITools.SetActive(landscapeLetterBoxPanel.gameObject, false);

            if (Screen.height < Screen.width)
            {
                uiRoot.manualHeight = landscapeUIRootBaseHeight;
            }
            else
            {
                uiRoot.manualHeight = portraitUIRootBaseHeight;
            }
        }

        if(platformManager)
        {
            platformManager.SendMessage("CheckIfOrientationChanged");
        }
    }

    void Update()
    {
        if (lastScreenSizeX != Screen.width || lastScreenSizeY != Screen.height)
        {
            SetAspect();
        }
    }
}
