/*
 * Moves a single star along a spline built from the inspector-set nodes, then plays a particle
 * burst and hides the star. AtlantisCityStarsBonus calls PlayTween once per counted star and reads
 * duration, delay and extraWaitBetween to time its own steps.
 */
using UnityEngine;

public class AtlantisStarAnimationHandler : MonoBehaviour
{   
    [SerializeField] private GameObject staticStarCountUI;
    [SerializeField] private GameObject dynamicStarUI;
    [SerializeField] private ParticleSystem burst;
    [SerializeField] private GoSpline splinePath;
    /// <summary>
    /// Ticking this in the inspector plays one tween on the next Update, and the flag then clears
    /// itself.
    /// </summary>
    [SerializeField] private bool test = false;
    [SerializeField] GoEaseType easeType = GoEaseType.CircInOut;
    /// <summary>
    /// Tween length in seconds. AtlantisCityStarsBonus also uses it for its scheduling, so changing
    /// it changes that panel's timing too.
    /// </summary>
    public float duration = 1;
    public float delay = 0.5f;
    public float extraWaitBetween = 0.15f;
    /// <summary>
    /// Path nodes in order. At least one is required, and the first is where the star starts.
    /// </summary>
    [SerializeField] Transform[] nodes = new Transform[]{};


    void Start()
    {
        BuildPath();

    }

	void Update()
	{
        if(test)
        {
            test = false;
            PlayTween();
        }
	}

    void OnEnable()
    {
        ActiveStarCountUI(true);
        ActiveDynamicStarUI(false);
    }

    void ActiveStarCountUI(bool isActive)
    {
        NGUITools.SetActive(staticStarCountUI, isActive);
    }

    void ActiveDynamicStarUI(bool isActive)
    {
        NGUITools.SetActive(dynamicStarUI, isActive);
    }

    void BuildPath()
    {
        // With no nodes, splinePath is left as it was, and PlayTween's nodes[0] access will fail.
        if (nodes.Length == 0)
        {
            Debug.LogError("AtlantisStarAnimationHandler nodes array is empty. An second error will occurr when trying to animate on a path.");
            return;
        }

        Vector3[] path = new Vector3[nodes.Length];
        for (int i = 0; i < nodes.Length; ++i)
        {
            path[i] = nodes[i].position;
        }
        splinePath = new GoSpline(path);
    }

    public void PlayTween()
    {
        //always re-build path
        BuildPath();

        //set the flying star at the starting node
        dynamicStarUI.transform.position = nodes[0].position;
        ActiveDynamicStarUI(true);
        
        
	    // Moves the star along the spline with easeType over duration. On completion it fires the
	    // burst and hides the star.
	    var config = new GoTweenConfig()
	        .positionPath(splinePath)
	        .setEaseType(easeType)
            .onComplete(complete => OnTweenComplete());

	    Go.to(dynamicStarUI.transform, duration, config);	
    }

    void OnTweenComplete()
    {
        // The true argument also plays the burst's child particle systems.
        burst.Play(true);
        ActiveDynamicStarUI(false);
    }
}
