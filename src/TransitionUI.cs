using UnityEngine;

// The default TransitionUILoader loads this generically into every game; the prefab name includes the game's path name "TransitionUI_<game path name>"
public class TransitionUI : MonoSingleton<TransitionUI>
{
	/// <summary>
	/// Can be used like FindObjectByName("TransitionUI") or in .Contains() type checks against GameObject.name
	/// For cases where we can't back-track to the TransitionUILoader, which instantiates this prefab
	/// </summary>
	public const string id = "TransitionUI";

	private bool isActivated = false;
	public bool IsActivated { get { return isActivated; } }

	[SerializeField]
	private Camera camera;

	[SerializeField]
	[Tooltip("This will be instantiated in on start (optional)")]
	private MachineStatsCluster machineStatsPrefab;
	private MachineStatsCluster machineStatsCluster;

	[SerializeField]
	[Tooltip("This will be instantiated in on start (optional)")]
	private MachineStatsCluster portraitMachineStatsPrefab;
	private MachineStatsCluster portraitMachineStatsCluster;

	[Header("Transition Roots")]
	public Transform menuToGameTransition;
	public Transform gameToMenuTransition;
	public Transform gameToGameTransition;
	public Transform otherTransition;
	public Transform menuToClubsTransition;

	[HideInInspector]
	public UIPanel logoPanel;
	[HideInInspector]
	public UIPanel portraitLogoPanel;

	[HideInInspector]
	public Transform logoTweenTo;
	[HideInInspector]
	public Transform portraitLogoTweenTo;

	/// <summary>
	/// In the editor the shape of the game view decides, so 1080x1920 (ratio about 1.78) counts as
	/// portrait; on device the reported screen orientation decides.
	/// </summary>
	private static bool IsReallyPortrait
	{
		get
		{
			if (Application.isEditor)
			{
				return ((float)Screen.height / (float)Screen.width) > 1f;
			}
			
			return (Screen.orientation == ScreenOrientation.Portrait ||	Screen.orientation == ScreenOrientation.PortraitUpsideDown);
		}
	}

	private MachineStatsCluster clusterToUse;
	
	/// <summary>
	/// Both clusters are hidden first, and the portrait cluster is only picked when it exists, so
	/// clusterToUse falls back to the landscape one, which may itself be null.
	/// </summary>
	void SetupCluster()
	{
		// Hide them both first
		if (portraitMachineStatsCluster) NGUITools.SetActive (portraitMachineStatsCluster.gameObject, false);
		if (machineStatsCluster) NGUITools.SetActive (machineStatsCluster.gameObject, false);

		// setup clusterToUse
		if (IsReallyPortrait && portraitMachineStatsCluster)
		{
			clusterToUse = portraitMachineStatsCluster;
		}
		else
		{
			clusterToUse = machineStatsCluster;
		}
	}

	public Texture fallbackLoadScreen;

	/// <summary>
	/// The first instance claims the singleton; the object then survives scene loads so it can
	/// cover the loads it announces.
	/// </summary>
	void Awake()
	{
		if (MonoSingleton<TransitionUI>.Instance == null)
		{
			_Instance = this;
		}

		NotificationCenter.DefaultCenter.AddObserver (this, "OnLevelLoadingSoon");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnMenuLoadingSoon");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnOtherLevelLoadingSoon");
		NotificationCenter.DefaultCenter.AddObserver (this, "OnClubsLoading");

		DontDestroyOnLoad (gameObject);

		// Manually Hide them all at this point (because there's some coupling with our game-specific stuff here)
		DeactivateAllTransitions ();
	}
	
	private bool wasInit = false;

	/// <summary>
	/// Runs only once, lazily, from the first transition request, so the cluster prefabs are built
	/// under menuToGameTransition when they are first needed.
	/// </summary>
	private void init()
	{		
		if (wasInit)
			return;

		wasInit = true;

		// Hide them all at this point (because there's some coupling with our game-specific stuff here)
		DeactivateAllTransitions ();

		// Instance setup of cluster prefabs
		GameObject clusterGO = null;
		if (machineStatsPrefab)
		{
			NGUITools.SetActive (machineStatsPrefab.gameObject, false);
			// The prefab is deactivated before it is cloned, so the copy starts inactive as well.
			clusterGO = NGUITools.AddChild (menuToGameTransition.gameObject, machineStatsPrefab.gameObject);
		}

		if (clusterGO)
			machineStatsCluster = clusterGO.GetComponent<MachineStatsCluster>();
		
		if (machineStatsCluster)
		{
			logoTweenTo = machineStatsCluster.logoTweenToTransform;
			if (logoTweenTo)
			{
				// The logo gets its own UIPanel next to the tween target, so it can be tweened
				// apart from the rest of the cluster.
				GameObject parent = NGUITools.AddChild(logoTweenTo.parent.gameObject, new GameObject("Tweened Logo (Panel)"));
				logoPanel = parent.AddComponent<UIPanel>();
			}
		}

		// TransitionUI is always deactivated when we setup - it's the TransitionUILoader that activates it
		if (machineStatsCluster)
			NGUITools.SetActiveSelf(machineStatsCluster.gameObject, false);
		NGUITools.SetActiveSelf(camera.gameObject, false);

		if (portraitMachineStatsPrefab)
		{
			// Unlike the landscape path, this assumes the portrait prefab has a
			// MachineStatsCluster with a logoTweenToTransform that has a parent.
			GameObject clusterPortraitGO = NGUITools.AddChild (menuToGameTransition.gameObject, portraitMachineStatsPrefab.gameObject);
			portraitMachineStatsCluster = clusterPortraitGO.GetComponent<MachineStatsCluster>();
			
			portraitLogoTweenTo = portraitMachineStatsCluster.logoTweenToTransform;
			
			GameObject parent = NGUITools.AddChild(portraitLogoTweenTo.parent.gameObject, new GameObject("Tweened Logo (Panel)"));
			portraitLogoPanel = parent.AddComponent<UIPanel>();

			// TransitionUI is always deactivated when we setup - it's the TransitionUILoader that activates it
			NGUITools.SetActiveSelf(portraitMachineStatsCluster.gameObject, false);
			NGUITools.SetActiveSelf(camera.gameObject, false);
		}
		
		SetupCluster();
	}

	/// <summary>
	/// Picks the cluster again for the current orientation before showing anything, then shows the
	/// camera, the transition root and, if there is one, the cluster.
	/// </summary>
	private void ActivateTransition(Transform transition)
	{
		SetupCluster();

		isActivated = true;

		NGUITools.SetActiveSelf(camera.gameObject, true);
		NGUITools.SetActiveSelf(transition.gameObject, true);
	    if (clusterToUse)
        {
            NGUITools.SetActiveSelf(clusterToUse.gameObject, true);
            // If we actually haven't got a cluster feature startup set, this will mess stuff up
			if (clusterToUse.machineFeatureInfo != null)
				clusterToUse.machineFeatureInfo.SetUp();

			clusterToUse.ShowExitButton (false);
		}
	}

	public void ShowTransitionInfo()
	{
		if (!wasInit)
			init ();

		ActivateTransition (menuToGameTransition);
		// Skipped without a cluster; with neither cluster prefab set, clusterToUse is null here.
		if (clusterToUse)
			clusterToUse.ShowExitButton (true);
	}

	private void OnLevelLoadingSoon(Notification n)
	{
		if (!wasInit)
			init ();

		// Force cluster selection and setup
		// HACK: Reeeeaaaaalllly bad practice, but "OnEnable" gameObject hiding/activation combined with our asynchronous transitions
		// and tweens are a big bad mess! 
		SetupCluster();

		// HACK: Ugly solution, but some wonky values fall out of scope so I can't use the "TargetRetreiver.value", as it is intended
		// during the tween. 
		// Might be a way to solve this, if we setup target tweens before the machine is initialized - but this sets up fine for now
		if (clusterToUse && n.data == null)
		{
			clusterToUse.SetupForTweenedLogo();
		}
		else if (clusterToUse)
		{
			clusterToUse.SetupForMachineToMachine();
		}

		ActivateTransition (menuToGameTransition);
	}

	private void OnMenuLoadingSoon(Notification n)
	{
		if (!wasInit)
			init ();

		ActivateTransition (gameToMenuTransition);
	}

	private void OnOtherLevelLoadingSoon(Notification n)
	{
		if (!wasInit)
			init ();

		ActivateTransition (otherTransition);
	}

	private void OnClubsLoading(Notification n)
	{
		// Unlike the other handlers, this one does not call init first.
		ActivateTransition (menuToClubsTransition);
	}

	/// <summary>
	/// Any finished scene load counts as the end of the transition.
	/// </summary>
	private void OnLevelWasLoaded()
	{
		TransitionFinished();
	}

	private void TransitionFinished()
	{
		isActivated = false;
	}

	/// <summary>
	/// Hides every transition root and both clusters and clears isActivated; the roots are
	/// null-checked because this already runs in Awake.
	/// </summary>
	public void DeactivateAllTransitions()
	{
		SetupCluster();
		if (gameToMenuTransition)
		{
			NGUITools.SetActiveSelf(gameToMenuTransition.gameObject, false);
		}
		
		if (menuToGameTransition)
		{
			NGUITools.SetActiveSelf(menuToGameTransition.gameObject, false);
		}
		
		if (gameToGameTransition)
		{
			NGUITools.SetActiveSelf(gameToGameTransition.gameObject, false);
		}
		
		if (otherTransition)
		{
			NGUITools.SetActiveSelf (otherTransition.gameObject, false);
		}
		
		if (portraitMachineStatsCluster)
		{
			NGUITools.SetActive(portraitMachineStatsCluster.gameObject, false);
		}
		
		if (machineStatsCluster)
		{
			NGUITools.SetActive(machineStatsCluster.gameObject, false);
		}

		if (menuToClubsTransition)
		{
			NGUITools.SetActive (menuToClubsTransition.gameObject, false);
		}

		TransitionFinished ();
	}
}
