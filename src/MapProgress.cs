/*
 * Represents one map page whose nodes cover levels startLevel through startLevel plus the node
 * count minus one. MapManager sets startLevel and playerLevel and then calls Refresh, which labels
 * the nodes and marks them complete or empty relative to the player's level. The last node carries
 * an idol, which this class copies into the level-up reveal tween or into the collected-idol
 * display. getMapName chooses a localized page name by page number.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapProgress : MonoBehaviour
{
	public List<UIMapNode> mapNodes = new List<UIMapNode>();

	public ProgressiveLine progressLine;

	public UISprite locationSprite;

	public GameObject nodeParent;

	public int startLevel = 1;

	public int playerLevel = 6;

	public string mapName = "The Enchanted Forest";

	/// <summary>
	/// These are localization keys that getMapName indexes by page number.
	/// </summary>
	private string[] PHARAOH_MAP_NAMES = new string[]
	{
		"pharaohMap_CamelsCrossing",
		"pharaohMap_OminousObelisk",
		"pharaohMap_PyramidPeaks",
		"pharaohMap_DessertDunes",
		"pharaohMap_TheNileRiver",
		"pharaohMap_MightySphinx",
		"pharaohMap_StoicStatues",
		"pharaohMap_OasisParadise",
		"pharaohMap_StreetsofSand",
		"pharaohMap_TitanicTower",
		"pharaohMap_HistoricRuins",
		"pharaohMap_DesolateDesert",
		"pharaohMap_WindingWaters",
		"pharaohMap_StoneSphinx",
		"pharaohMap_GodlyMemorial",
		"pharaohMap_FineFalls",
		"pharaohMap_TravelersTrail",
		"pharaohMap_GoldenGuidepost",
		"pharaohMap_ToweringTombs",
		"pharaohMap_DustyDrive",
		"pharaohMap_PapyrusRapids",
		"pharaohMap_DarkRiddles",
		"pharaohMap_GrandGranites",
		"pharaohMap_SecludedSanctuary",
		"pharaohMap_CamelsCourse",
		"pharaohMap_GrandPoint",
		"pharaohMap_ToweringTribute",
		"pharaohMap_WaterlessWay",
		"pharaohMap_WanderingWaves",
		"pharaohMap_ShadySphinx",
		"pharaohMap_SupurbShrine",
		"pharaohMap_LushOasis",
		"pharaohMap_LazyLanes",
		"pharaohMap_MegaMonolith",
		"pharaohMap_BigBurial",
		"pharaohMap_HulkingHills",
		"pharaohMap_RacingRapids",
		"pharaohMap_Cat-likeandClever",
		"pharaohMap_ImperialAuthority",
		"pharaohMap_SecludedCloister",
		"pharaohMap_AnimalAlley",
		"pharaohMap_ToweringTower",
		"pharaohMap_StunningStone",
		"pharaohMap_RollingDrifts",
		"pharaohMap_FabulousFronds",
		"pharaohMap_GrandioseGranite",
		"pharaohMap_SturdyStones",
		"pharaohMap_ParadiseFound",
		"pharaohMap_CamelsRest",
		"pharaohMap_MondoMilepost",
		"pharaohMap_MansMountains",
		"pharaohMap_RoadsofRefuse",
		"pharaohMap_AgileAqua",
		"pharaohMap_NobleVision",
		"pharaohMap_SteadyStatues",
		"pharaohMap_PerfectParadise",
		"pharaohMap_TwistingTurnpike",
		"pharaohMap_TerribleTower",
		"pharaohMap_TallandTriangular",
		"pharaohMap_SizableSlopes",
		"pharaohMap_NimbleNile",
		"pharaohMap_ReelingRiddles",
		"pharaohMap_RockyRoyals",
		"pharaohMap_CovetedCove",
		"pharaohMap_CamelsBack",
		"pharaohMap_StaggeringStone",
		"pharaohMap_BenchmarkBricks",
		"pharaohMap_SandyHeaps",
		"pharaohMap_RunningRapids",
		"pharaohMap_SecretSmiles",
		"pharaohMap_StatelyStatues",
		"pharaohMap_PleasantParadise",
		"pharaohMap_SoujournersWay",
		"pharaohMap_VantagePoint",
		"pharaohMap_TiltedTiles",
		"pharaohMap_DustyDunes",
		"pharaohMap_LushWaters",
		"pharaohMap_LimerickLion",
		"pharaohMap_ColdCouple",
		"pharaohMap_WateryFalls",
		"pharaohMap_PathofPeril",
		"pharaohMap_MassiveMark",
		"pharaohMap_ImperialShroud",
		"pharaohMap_MiniMountains",
		"pharaohMap_WrongRiver",
		"pharaohMap_SinisterSmiler",
		"pharaohMap_SteadyStonework",
		"pharaohMap_OpulentOasis",
		"pharaohMap_CamelsChase",
		"pharaohMap_MightyMilepost",
		"pharaohMap_RoyalBurial",
		"pharaohMap_HighHills",
		"pharaohMap_WateryWaters",
		"pharaohMap_ScarySphinx",
		"pharaohMap_FearsomeFigure",
		"pharaohMap_GreenOasis",
		"pharaohMap_LongTrekRoad",
		"pharaohMap_FierceFeature",
		"pharaohMap_RobleRepose",
		"pharaohMap_SandySlopes",
		"pharaohMap_LeafyShores",
		"pharaohMap_KingsLegacy",
		"pharaohMap_LastStatues",
		"pharaohMap_WateryWaterfall"
	};

	public void Refresh(bool moveChar = true, GameObject idolCollectedGroup = null)
	{
		// Each node gets its level label before its state is set against the level.
		SetLabels();
		SetCurrentNode(playerLevel, moveChar, idolCollectedGroup);
	}

	public void SetCurrentNode(int level, bool move = true, GameObject idolCollectedGroup = null)
	{
		// There are three cases: a page after the level is cleared, a page before it is completed,
		// and otherwise each node is set on its own. Example: with startLevel 11 and 10 nodes,
		// level 5 clears, level 25 completes, and level 15 splits.
		if (level < startLevel)
		{
			ClearMap();
		}
		else if (level > startLevel + mapNodes.Count - 1)
		{
			CompleteMap();
			if ((bool)idolCollectedGroup)
			{
				idolCollectedGroup.SetActive(true);
			}
		}
		else
		{
			if ((bool)idolCollectedGroup)
			{
				// The collected-idol group shows on the page's last level only when the character
				// is not moving.
				if (level == startLevel + mapNodes.Count - 1 && !move)
				{
					idolCollectedGroup.SetActive(true);
				}
				else
				{
					idolCollectedGroup.SetActive(false);
				}
			}
			for (int i = 0; i < mapNodes.Count; i++)
			{
				if ((bool)nodeParent)
				{
					nodeParent.SetActive(true);
				}
				// These two tests are complementary, so each node ends up either COMPLETE or
				// EMPTY.
				if (mapNodes[i].NodeNumber < level)
				{
					mapNodes[i].SetState(UIMapNode.NodeState.COMPLETE);
				}
				if (mapNodes[i].NodeNumber >= level)
				{
					mapNodes[i].SetState(UIMapNode.NodeState.EMPTY);
				}
			}
			progressLine.MakeMovingLine(move);
		}
	}

	private void SetLabels()
	{
		for (int i = 0; i < mapNodes.Count; i++)
		{
			// Node i is labelled startLevel + i, so startLevel 11 gives levels 11 through 20.
			mapNodes[i].SetLabel(startLevel + i);
			if (playerLevel == mapNodes[i].NodeNumber)
			{
				MapManager.levelPosition = mapNodes[i].transform.position;
			}
		}
	}

	private void ClearMap()
	{
		if ((bool)nodeParent)
		{
			nodeParent.SetActive(true);
		}
		for (int i = 0; i < mapNodes.Count; i++)
		{
			mapNodes[i].SetState(UIMapNode.NodeState.EMPTY);
		}
	}

	private void CompleteMap()
	{
		if ((bool)nodeParent)
		{
			// When nodeParent exists, a completed page just hides the nodes and skips setting
			// their states.
			nodeParent.SetActive(false);
			return;
		}
		for (int i = 0; i < mapNodes.Count; i++)
		{
			mapNodes[i].SetState(UIMapNode.NodeState.COMPLETE);
		}
	}

	public void ShowIdol(GameObject idolGroup, TweenPosition idolTP, UILabel idolDetails)
	{
		// Only a page whose last node is an idol shows the reveal.
		if (!mapNodes[mapNodes.Count - 1].isIdol)
		{
			return;
		}

		// Deleting current Idols
		foreach (Transform trans in idolTP.gameObject.transform)
		{
			Destroy(trans.gameObject);
		}

		// The idol is cloned as a sibling of the node's idol group. It is then reparented under
		// the tween object at (0, 0, -600), so its local position becomes its offset from there,
		// and the tween slides from that offset back to the centre.
		GameObject idolPrefab = NGUITools.AddChild(mapNodes[mapNodes.Count - 1].idolGroup.gameObject.transform.parent.gameObject, mapNodes[mapNodes.Count - 1].idolGroup);
		idolTP.transform.localPosition = new Vector3(0, 0, -600);

		idolPrefab.transform.parent = idolTP.gameObject.transform;
		Vector3 idolPosition = idolPrefab.transform.localPosition;
		idolPrefab.transform.localPosition = Vector3.zero;

		idolTP.from = new Vector3(idolPosition.x, idolPosition.y, -600);
		idolTP.to = new Vector3(0, 0, -600);

		idolDetails.text = mapNodes[mapNodes.Count - 1].getIdolDetails();

		idolGroup.SetActive(true);
		// The node's own idol is hidden so that only the animated copy is visible.
		mapNodes[mapNodes.Count - 1].idolGroup.SetActive(false);
	}

	public void SetCollectedIdol(UISprite idolCollectedSprite, UILabel idolCollectedDetails)
	{
		// Nothing is set unless both display widgets are present.
		if (!idolCollectedSprite || !idolCollectedDetails)
		{
			return;
		}
		mapNodes[mapNodes.Count - 1].setIdolSprite(idolCollectedSprite);
		idolCollectedDetails.text = mapNodes[mapNodes.Count - 1].getIdolDetails();
	}


	public string getMapName()
	{
		if (SlotsApp.game == GlobalGameNames.GameNames.PharaohsPlunder)
		{
			// Integer division gives the page number, wrapped to the table size. For example,
			// startLevel 21 with 10 nodes gives index 2.
			int index = ((startLevel / mapNodes.Count) % PHARAOH_MAP_NAMES.Length);
			return Localization.Localize(PHARAOH_MAP_NAMES[index], string.Empty, false);
		}
		else
		{
			return mapName;
		}
	}
}
