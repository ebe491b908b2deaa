/*
 * Holds an inspector-set block that references a currency stat view prefab.
 */
using UnityEngine;

public class CurrencyStatViewCluster : MonoBehaviour
{
	[System.Serializable]
	public class UISetup
	{
		CurrencyStatView currencyStatViewPrefab;
	}
	[SerializeField] UISetup UI;

	void CreateStats()
	{

	}
}
