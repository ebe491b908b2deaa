using System;
using UnityEngine;

/// <summary>
/// How a game's store shows its main currency: its kind and name, sprite suffix, colour, the
/// particle and ticket materials and mesh, and the coin stack prefab.
/// </summary>
[Serializable]
public class StoreCurrencyTheme
{
	public StoreCurrencySprites mainCurrencyType = StoreCurrencySprites.Credits;

	/// <summary>
	/// The name players see; empty means the currency kind's own name.
	/// </summary>
	public string mainCurrencyPrettyName = string.Empty;
	public string currencySpriteSuffix = string.Empty;
	public Color currencyColor = Color.white;
	public Material particleMaterial2D;
	public Material particleMaterial3D;
	public Material ticketMaterial2D;
	public Mesh particleMesh;
	public GameObject currencyStackPrefab;

	public string MainCurrencyPrettyName
	{
		get
		{
			if (!string.IsNullOrEmpty(mainCurrencyPrettyName))
			{
				return mainCurrencyPrettyName;
			}
			return mainCurrencyType == StoreCurrencySprites.GoldChips ? "Gold Chips" : mainCurrencyType.ToString();
		}
	}

	public string GetCurrencySpriteSuffix()
	{
		return currencySpriteSuffix;
	}

	public Color GetCurrencyColor()
	{
		return currencyColor;
	}

	public Material GetParticleMaterial2D()
	{
		return particleMaterial2D;
	}

	public Material GetParticleMaterial3D()
	{
		return particleMaterial3D;
	}

	public Material GetTicketMaterial2D()
	{
		return ticketMaterial2D;
	}

	public Mesh GetParticleMesh()
	{
		return particleMesh;
	}

	public GameObject GetCurrencyStackPrefab()
	{
		return currencyStackPrefab;
	}
}
