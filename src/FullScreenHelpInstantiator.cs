/*
 * Loads the help prefab from Resources on the first request and reuses that instance afterwards.
 * ShowHelp starts one loading coroutine, which shows a loading panel, adds the prefab as a child,
 * finds its FullScreenHelpContents and activates it. HideHelp only deactivates an instance that
 * has already loaded.
 */
using UnityEngine;

/// <summary>
/// This basic initiator is a Game Object to make FullScreenHelp portable.
/// </summary>
public class FullScreenHelpInstantiator : MonoSingleton<FullScreenHelpInstantiator>
{
	private FullScreenHelpContents helpContents;
	/// <summary>
	/// Keeps a second ShowHelp call from starting another load while the first coroutine is still
	/// waiting on the request.
	/// </summary>
	private bool coroutineRunning = false;
	public UIPanel loadingScreen;

	private void Start()
	{
		ShowLoadScreen(false);
	}

	public void ShowHelp()
	{					
		if(helpContents)
		{
			ShowHelp(true);
		}
		else if(!coroutineRunning)
		{
			StartCoroutine(LoadHelpContents());
		}
	}
	
	public void HideHelp()
	{
		ShowHelp(false);
	}

	private System.Collections.IEnumerator LoadHelpContents()
	{
		coroutineRunning = true;
		ShowLoadScreen(true);
		// The loading panel is switched on before this short wait, so it is visible before the
		// asynchronous load begins.
		yield return new WaitForSeconds(.1f);
		MonoSingletonSelfGenerating<LoadTimer>.Instance.StartTimer("Load FullScreenHelp", true);		
		ResourceRequest request = Resources.LoadAsync("prefabs/HelpContents", typeof(GameObject));
		yield return request;

		GameObject helpPrefab = null;

 		if (request.asset == null)
 		{
			Debug.Log("prefabs/HelpContents could not be loaded");
			ShowLoadScreen(false);
			yield break;
 		}
		else
		{
			helpPrefab = (GameObject)request.asset;
			// The prefab is parented under this object, so the help content is destroyed along
			// with the instantiator.
			GameObject go = NGUITools.AddChild(gameObject, helpPrefab);
			helpContents = go.GetComponent<FullScreenHelpContents>();
			ShowLoadScreen(false);
			ShowHelp(true);
			MonoSingletonSelfGenerating<LoadTimer>.Instance.StopTimer("Load FullScreenHelp");
			coroutineRunning = false;
		}
	}

	/// <summary>
	/// Does nothing before the prefab has loaded, so a hide request during loading has no effect.
	/// </summary>
	private void ShowHelp(bool state)
	{
		if(helpContents != null)
		{
			NGUITools.SetActiveSelf(helpContents.gameObject, state);
		}
	}
	private void ShowLoadScreen(bool state)
	{
		if(loadingScreen != null)
		{
			NGUITools.SetActiveSelf(loadingScreen.gameObject, state);
		}		
	}
}
