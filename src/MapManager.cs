/*
 * Drives the level map screen. On enable it reads the player's level, walks pages of nodesPerMap
 * levels to find the MapProgress page holding that level, and shows it. Paging then moves
 * levelIndex, the first level of the page, and pageIndex, which wraps around mapList, while
 * totalPages counts absolute pages. It also runs the level-up flow: level text or an idol reveal,
 * a continue button, a claim button and the reward window. Static fields share the level, node
 * position and character with MapProgress and other callers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
	public Camera camera;

	/// <summary>
	/// MapProgress.SetLabels writes the world position of the player's current node here.
	/// </summary>
	public static Vector3 levelPosition = Vector3.zero;

	public static int playerLevel = 1;

	public static int nodesPerMap = 10;

	public List<MapProgress> mapList = new List<MapProgress>();

	public Collider leftButton;

	public GameObject leftButtonObject;

	public Collider rightButton;

	public GameObject rightButtonObject;

	public bool autoTurnOffMap = true;

	public float nextPageTime = 0.5f;

	public GameObject claimButton;

	public GameObject levelUpText;

	public GameObject levelUpWindow;

	public UILabel bannerLabel;

	public TweenAlpha internalMapFade;

	[HideInInspector]
	public bool moveChar = true;

	public static GameObject character = null;

	public GameObject characterNode;

	private MapProgress currentMap;

	private int pageIndex;

	public GameObject closeButton;

	public GameObject idolAniGroup;
	public TweenPosition idolAniTP;
	public UILabel idolDetailsLabel;
	public UILabel idolRubyLabel;
	public GameObject continueButton;

	public GameObject idolCollectedGroup;
	public UISprite idolCollectedSprite;
	public UILabel idolCollectedLabel;
	public ParticleSystem idolCollectedEffect;

	private int levelIndex = 1;

	private int totalPages;

	public void HackLevelUp()
	{
		UIMapReward component = levelUpWindow.GetComponent<UIMapReward>();
		component.InstantLevelUpLogicForHack();
	}

	private void Awake()
	{
		// The static reference lets the static UpdateCharacterPosition move the character node.
		character = characterNode;
		if (Application.isEditor)
		{
			return;
		}
	}

	private void OnEnable()
	{
		if (closeButton && leftButtonObject && rightButtonObject)
		{
			// The close and paging buttons are shown only when the character is not being
			// animated.
			NGUITools.SetActive(closeButton, !moveChar);
			NGUITools.SetActive(leftButtonObject, !moveChar);
			NGUITools.SetActive(rightButtonObject, !moveChar);
		}
		if (idolAniGroup)
		{
			NGUITools.SetActive(idolAniGroup, false);
		}
		if (continueButton)
		{
			NGUITools.SetActive(continueButton, false);
		}
		if (idolCollectedGroup)
		{
			NGUITools.SetActive(idolCollectedGroup, false);
		}
		NGUITools.SetActive(claimButton, false);

		playerLevel = App.Player.level;

		// GetStartingMap searches from the reset levelIndex and pageIndex. totalPages is then
		// overwritten with the player's absolute page, for example level 25 gives 24 / 10 = 2.
		currentMap = mapList[0];
		GetStartingMap();
		totalPages = (playerLevel - 1) / nodesPerMap;
		if (leftButtonObject && rightButtonObject && !moveChar)
		{
			// The player starts on their own page, so there is nothing further right.
			rightButtonObject.SetActive(false);
		}
	}

	private void OnDisable()
	{
		if (internalMapFade != null)
		{
			// This only presets the fade to run from 1 to 0 over 0.6 s; it is not played here.
			internalMapFade.to = 0f;
			internalMapFade.from = 1f;
			internalMapFade.duration = 0.6f;
		}
		// Hides the shown map and returns to page 0 at level 1, so the next enable searches from
		// the start.
		ResetPageIndex();
	}

	public static void UpdateCharacterPosition(Vector3 pos)
	{
		// Only x and y follow pos; the character keeps its own depth.
		character.transform.position = new Vector3(pos.x, pos.y, character.transform.position.z);
	}

	public void MapManagerTurnOn()
	{
		ActivateMap(true);
	}

	public void MapManagerTurnOff()
	{
		ActivateMap(false);
	}

	public void PlayAlphaTween()
	{
		if (internalMapFade != null)
		{
			internalMapFade.duration = 0.3f;
			internalMapFade.to = 1f;
			internalMapFade.from = 0f;
			internalMapFade.Reset();
			internalMapFade.Play(true);
		}
		if (autoTurnOffMap)
		{
			// The map closes 0.2 s after the fade-in starts, while the fade is still running.
			Invoke("MapManagerTurnOff", 0.2f);
		}
	}

	private void DisplayClaimAndLevel()
	{
		// Levels that are multiples of 10 get the idol reveal and others get 2 s of level-up text.
		// For example, level 23 shows text and level 30 shows the idol.
		if (playerLevel % 10 != 0)
		{
			StartCoroutine(DoLevelUpText(2f));
		}
		else
		{
			if (idolAniGroup && idolAniTP && idolDetailsLabel)
			{
				currentMap.ShowIdol(idolAniGroup, idolAniTP, idolDetailsLabel);
				idolRubyLabel.text = "+" + Economy.levelRubyBonus.ToString(Game.numberFormatInt);
			}
			Invoke("ShowContButton", 1.2f);
		}
	}

	private void ShowContButton()
	{
		if (continueButton)
		{
			NGUITools.SetActive(continueButton, true);
		}
	}

	private void AfterIdolContinue()
	{
		if (continueButton)
		{
			NGUITools.SetActive(continueButton, false);
		}
		if (idolAniGroup)
		{
			// A positive levelRubyBonus is passed to PlayerScore through AddExp before the idol
			// group is hidden.
			if (Economy.levelRubyBonus > 0)
			{
				PlayerScore.Instance.AddExp(Economy.levelRubyBonus);
			}
			NGUITools.SetActive(idolAniGroup, false);
		}
		StartCoroutine(DoLevelUpText(0.5f));
	}

	private void DisplayQuit()
	{
	}

	private void ResetIdolTP()
	{
		idolAniTP.from = idolAniTP.to;
	}

	/// <summary>
	/// Shows the level-up text for delay seconds, then swaps it for the claim button, which
	/// OpenLevelUp requires to be active.
	/// </summary>
	private IEnumerator DoLevelUpText(float delay)
	{
		NGUITools.SetActive(levelUpText, true);
		yield return new WaitForSeconds(delay);
		NGUITools.SetActive(levelUpText, false);
		NGUITools.SetActive(claimButton, true);
		yield break;
	}

	private void ActivateMap(bool isActive)
	{
		if (isActive)
		{
			// Opening switches off the other cameras. Closing switches them back on and tells
			// MapHandler the map has closed.
			CameraManager.Instance.DisableCamerasExcept(camera, 0.7f, gameObject);
		}
		else
		{
			CameraManager.Instance.EnableCamerasExcept(camera, 0.3f, gameObject);
			MapHandler.Instance.OnFinshedCloseMap();
		}
	}

	public void PageRight()
	{
		// The collider stays off until YieldActivate shows the new page, which blocks repeated
		// paging during the delay.
		rightButton.enabled = false;
		levelIndex += nodesPerMap;
		PageOver(1, true);
	}

	public void PageLeft()
	{
		leftButton.enabled = false;
		levelIndex -= nodesPerMap;
		PageOver(-1, true);
	}

	public void OpenLevelUp()
	{
		// This opens only while the claim button is showing and the reward window is not already
		// open.
		if (!claimButton.activeSelf || levelUpWindow.activeSelf)
		{
			return;
		}
		NGUITools.SetActive(claimButton, false);
		NGUITools.SetActive(levelUpWindow, true);
		UIMapReward component = levelUpWindow.GetComponent<UIMapReward>();
		component.locationSprite.spriteName = currentMap.locationSprite.spriteName;
		component.locationSprite.MakePixelPerfect();
	}

	private void SetBanner(string mapName)
	{
		bannerLabel.text = mapName;
	}

	private void ResetPageIndex()
	{
		if ((bool)currentMap)
		{
			NGUITools.SetActive(currentMap.gameObject, false);
		}
		currentMap = null;
		pageIndex = 0;
		levelIndex = 1;
	}

	/// <summary>
	/// This scans levels levelIndex+1 through levelIndex+nodesPerMap-1 for the first one at or
	/// above the player's level; if none qualifies, it pages right and recurses. Example: level 15
	/// fails on page 1 (up to 10), then matches at 15 on the page starting at 11. Level 11 matches
	/// at 12 on that same page.
	/// </summary>
	private void GetStartingMap()
	{
		int num = levelIndex;
		for (int i = 1; i < nodesPerMap; i++)
		{
			num++;
			if (num >= playerLevel)
			{
				currentMap = mapList[pageIndex];
				currentMap.startLevel = levelIndex;
				currentMap.playerLevel = playerLevel;
				SetBanner(currentMap.getMapName());
				NGUITools.SetActive(currentMap.gameObject, true);
				currentMap.Refresh(moveChar, idolCollectedGroup);
				currentMap.SetCollectedIdol(idolCollectedSprite, idolCollectedLabel);
				if (idolCollectedEffect)
				{
					idolCollectedEffect.Play();
				}
				// A zero step only refreshes the character and button visibility for the found
				// page.
				PageOver(0, false);
				return;
			}
		}
		levelIndex += nodesPerMap;
		PageOver(1, false);
		GetStartingMap();
	}

	private void PageOver(int increment, bool activatePage)
	{
		// A page before level 1 is clamped back to 1, and nothing else changes.
		if (levelIndex < 1)
		{
			levelIndex = 1;
			return;
		}
		pageIndex += increment;
		totalPages += increment;
		// pageIndex cycles through mapList, so the map art repeats, while totalPages keeps
		// counting absolute pages.
		if (pageIndex > mapList.Count - 1)
		{
			pageIndex = 0;
		}
		if (pageIndex < 0)
		{
			pageIndex = mapList.Count - 1;
		}
		// The character is shown only from the player's own page onward, for example from page 2
		// at level 25.
		if (totalPages >= (playerLevel - 1) / nodesPerMap)
		{
			characterNode.SetActive(true);
		}
		else
		{
			characterNode.SetActive(false);
		}

		if (leftButtonObject && rightButtonObject && !moveChar)
		{
			if (totalPages >= (playerLevel - 1) / nodesPerMap)
			{
				rightButtonObject.SetActive(false);
			}
			else
			{
				rightButtonObject.SetActive(true);
			}

			if (totalPages <= 0)
			{
				leftButtonObject.SetActive(false);
			}
			else
			{
				leftButtonObject.SetActive(true);
			}
		}

		if (activatePage)
		{
			StartCoroutine(YieldActivate(mapList[pageIndex], nextPageTime));
		}
	}

	private IEnumerator YieldActivate(MapProgress map, float delay)
	{
		// The old map is hidden at once. After the delay the new page is given its levels, shown
		// and refreshed, and only then are both paging colliders re-enabled.
		NGUITools.SetActive(currentMap.gameObject, false);
		yield return new WaitForSeconds(delay);
		currentMap = map;
		currentMap.startLevel = levelIndex;
		currentMap.playerLevel = playerLevel;
		SetBanner(currentMap.getMapName());
		NGUITools.SetActive(map.gameObject, true);
		currentMap.Refresh(moveChar, idolCollectedGroup);
		currentMap.SetCollectedIdol(idolCollectedSprite, idolCollectedLabel);
		if (idolCollectedEffect)
		{
			idolCollectedEffect.Play();
		}
		rightButton.enabled = true;
		leftButton.enabled = true;
	}
}
