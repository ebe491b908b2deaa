using UnityEngine;

[RequireComponent(typeof(UIPanel))]
public class MachineStatsCluster : MonoBehaviour
{	
	public Transform logoTweenToTransform;

	public Transform machineLogoRoot;
	
	public MachineFeatureInfo machineFeatureInfo;

	public UIJackpot jackpotObject;

	public GameObject[] lineInfoObjects = new GameObject[0];
	
	public GameObject exitButton;
	public GameObject loadingGraphic;
	
	/// <summary>
	/// Handles the OnEnable MonoBehaviour event
	/// </summary>
	private void OnEnable()
	{		
		// The display of the line count went invisible when moving from one game to
		// another. This is probably some weird issue because of the way NGUI handles order of OnEnable/
		// Awake and Start methods
		if (lineInfoObjects.Length > 0)
		{
			for (int i = 0; i < lineInfoObjects.Length; i++)
			{
				if (lineInfoObjects[i] != null)
				{
					// Re-enabled every time, to make sure the line count shows after switching
					// from one game to another.
					NGUITools.SetActive(lineInfoObjects[i], true);
				}
			}
		}
		
		LevelDefinition currentLevelDefinition = LevelManager.CurrentLevel;

		if(jackpotObject)
		{
			// Hidden when there is no current level, as well as for levels without a progressive
			// jackpot.
			NGUITools.SetActive(jackpotObject.gameObject, currentLevelDefinition != null && currentLevelDefinition.progressiveJackPot);
		}
	}

	/// <summary>
	/// Sets us up for using the tweened logo
	/// i.e. for slot's initial load
	/// </summary>
	public void SetupForTweenedLogo()
	{
		if (machineLogoRoot)
		{
			NGUITools.SetActive(machineLogoRoot.gameObject, false);
		}
	}
	
	/// <summary>
	/// Sets us it up for machine to machine transition
	/// i.e. when slot machine runtime has matured enough that the slot machine logo is swapped
	/// out without a tween taking place on it
	/// </summary>
	public void SetupForMachineToMachine()
	{
		if (machineLogoRoot)
		{
			NGUITools.SetActive(machineLogoRoot.gameObject, true);
		}
	}
	
	
	public void ShowExitButton(bool isShowing)
	{
		if (exitButton == null)
		{
			return;
		}		
		// The loading graphic is always the opposite of the exit button, but it is only changed
		// when the exit button exists.
		NGUITools.SetActive(exitButton, isShowing);
		
		if (loadingGraphic == null)
		{
			return;
		}
		
		NGUITools.SetActive(loadingGraphic, !isShowing);
	}
	
	/// <summary>
	/// Exits the on click.
	/// </summary>
	public void ExitOnClick()
	{
		if (!exitButton)
			return;

		MonoSingleton<TransitionUI>.Instance.DeactivateAllTransitions();
	}
}
