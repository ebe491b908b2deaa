/*
 * Fades or hides this object whenever a full-screen toggle notification arrives, and also its
 * children when doRecursively is set. The handler reads the flag from the notification data.
 * FullScreenFade then walks the hierarchy. It skips any transform listed in ignoreHierarchy
 * together with its whole subtree. It sets NGUI panels and widgets to the faded or normal alpha,
 * either tweened or at once. It switches renderers off while faded.
 */
using UnityEngine;

public class SetAlphaOnFullScreen : MonoBehaviour
{
    [System.Serializable]
    public class AlphaPair
    {
        public GameObject go;
        public float alphaValue = 1.0f;
    }

    /// <summary>
    /// Per-object normal alphas. While faded, every object uses fullscreenAlpha whatever its entry
    /// says.
    /// </summary>
    public AlphaPair[] alphaOverrides = new AlphaPair[0];

	public float fullscreenAlpha = 0f;
	public bool doRecursively = false;

	public float normalAlpha = 1;

    public bool tween = true;
	public float duration = 0.5f;

    public Transform[] ignoreHierarchy = new Transform[0];

    
    public void Awake()
    {
        NotificationCenter.DefaultCenter.AddObserver(this, "OnFullScreenToggle");
    }

    public void OnFullScreenToggle(Notification n)
    {
        bool isFullScreen = false;
        // Missing data or a missing key counts as leaving full screen, so normal alpha is
        // restored.
        if(n != null && n.data != null && n.data.Contains("isFullScreen"))
        {
            isFullScreen = (bool)n.data["isFullScreen"];
        }
        FullScreenFade(gameObject, isFullScreen);
    }

    private void FullScreenFade (GameObject go, bool isFaded) {

        if (ContainsHierarchy(go.transform))
        {
            return;
        }


        float alphaValue = ApplyAlpha(go, isFaded);


        UIPanel uip = go.GetComponent<UIPanel>();
        UIWidget uiw = go.GetComponent<UIWidget>();
        Renderer gor = go.GetComponent<Renderer>();
        MeshRenderer gomr = go.GetComponent<MeshRenderer>();

        if(uip || uiw)
        {
            if(tween)
            { 
                TweenAlpha.Begin(go, duration, alphaValue); 
            }
            else
            {
                if(uip != null)
                {				
                    uip.alpha = alphaValue;
                }
                if(uiw != null)
                { 	
                    uiw.alpha = alphaValue;
                }
            }
        }

        if(gor != null)
        {	
            // Plain renderers cannot take an NGUI alpha, so they are switched off while faded and
            // on otherwise.
            gor.enabled = isFaded ? false : true;	
        }
        if(gomr != null)
        {	
            gomr.enabled = isFaded ? false : true;
        }


        if(doRecursively)
        {
            foreach(Transform t in go.transform)
            {
                FullScreenFade(t.gameObject, isFaded);
            }
        }
    }

    private float ApplyAlpha(GameObject go, bool isFaded)
    {
        for (int i = 0; i < alphaOverrides.Length; i++)
        {
            if (go == alphaOverrides[i].go)
            {
                // The first match wins, so an object listed twice takes the earlier alphaValue.
                return isFaded ? fullscreenAlpha : alphaOverrides[i].alphaValue;
            }
        }
        return isFaded ? fullscreenAlpha : normalAlpha;
    }

    private bool ContainsHierarchy (Transform t)
    {
        for (int i = 0; i < ignoreHierarchy.Length; i++)
        {
            if (t == ignoreHierarchy[i])
            {
                return true;
            }
        }
        return false;
    }
}
