/*
 * Renders one partner-game tile: title, icon, and a play or install button colored by installation
 * state. SetParams fills the tile from a GameApp and loads the icon only when it is already stored
 * locally. The tile counts as set up only after a non-null texture is applied, and clicks before
 * that are ignored. A click posts MoreGamesItemClick with the package name once, until
 * CheckInstallation clears hasClicked again.
 */
using System;
using UnityEngine;
using System.Collections;
using pririto.plugins;
using pririto.net;

public class MoreGamesItem : MonoBehaviour {
	public UITexture texture;

	public GameObject colliderObject;
	
	public GameObject playButtonUI;
	public GameObject installButtonUI;
	
	public UILabel gameTitle;

	public UITexture radialLight;
	public UISprite fluorescent;
	public GameObject comingSoon;

	Color playColor = Color.green;
	Color installColor = Color.yellow;

	bool hasClicked = false;
	public UIButtonScale scaleHover;

	string packageName;
	private bool registeredEvent = false;
	private bool isSetUp = false;

	private int ghostNumber;

	private bool imageLoaded = false;

	void Start()
	{
		// Theme colors replace the green and yellow defaults here. A SetColor call made before
		// Start uses the defaults.
		playColor = GameColorTheme.currentGameColorTheme.buttonImportant;
		installColor = GameColorTheme.currentGameColorTheme.buttonSecondary;
	}

	void OnButtonClick()
	{
		Debug.Log("MoreGamesItem - OnButtonClick " + packageName);
		if(!hasClicked && isSetUp)
		{
			hasClicked = true;
			NotificationCenter.DefaultCenter.PostNotification(this, "MoreGamesItemClick", new Hashtable { {"packageName", packageName} });
		}
	}

	public void SetParams(InstalledAppsPlugin.GameApp gameApp)
	{
		SetLabel(gameApp.GetGameName());

		packageName = gameApp.GetPackageName();
		LoadAsset(gameApp.GetAssetName());
		CheckInstallation(gameApp.isInstalled);
	}

	private void LoadAsset(string _assetName)
	{
		string assetName = "networkgameicon" + _assetName;

		// imageLoaded blocks a second load. It is set even when the texture comes back null, so
		// that case is not retried.
		if (ImageRequest.ImageInLocal(assetName) && imageLoaded == false ) { //Check assets if icon exists...
			NGUITools.SetActive(comingSoon, false);
			OnImageLoaded(ImageRequest.LoadLocally(null, assetName));
		}
	}

	private void OnImageLoaded(Texture2D t)
	{
		imageLoaded = true;

		if (t == null)
		{
			return;
		}

		if (texture != null)
		{
			texture.mainTexture = t;
			texture.enabled = true;
			isSetUp = true;
		}
	}
	
	public void SetLabel(string gameName)
	{
		gameTitle.text = gameName.ToUpper();
	}

	private void SetColor(bool isInstalled) {
		
				if (radialLight)
				{
					radialLight.color = isInstalled ? playColor : installColor;
				}
				if (fluorescent)
				{
					fluorescent.color = isInstalled ? playColor : installColor;
				}
	}

	public void CheckInstallation(bool isInstalled)
	{
		// Re-arms clicking, so a tile refreshed after a click can post again.
		hasClicked = false;
		SetColor(isInstalled);
		
		NGUITools.SetActive(playButtonUI, isInstalled);
		NGUITools.SetActive(installButtonUI, !isInstalled);
	}

	void OnDestroy(){
		if (texture != null)
		{
			// Clears the texture reference from the widget when the tile is destroyed.
			texture.mainTexture = null;
		}
	}
}
