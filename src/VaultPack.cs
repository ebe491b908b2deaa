/*
 * Wraps a VaultPackDefinition as the live vault pack. Price, multiplier, prize range and
 * contribution values are parsed from the stored package dictionary on every read. The index,
 * prize amounts and expiration date read and write straight through to the definition.
 * SaveToPlayerPrefs stores the definition's JSON under PREFS_PACK_INFO, the key
 * VaultEconomy.LoadSavedVaultPack reads back.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class VaultPack
{
	public const string PREFS_PACK_INFO = "vault_pack_info";

	public VaultPackDefinition PackInfo = new VaultPackDefinition();

	public VaultPack(VaultPackDefinition packDefinition) {
		// The passed definition replaces the default one, and every property below reads through
		// it.
		PackInfo = packDefinition;
	}
	
	public Dictionary<string, object> pack_info_from_packagesmanager {
		get {
			return PackInfo.pack_info_from_packagesmanager;

		}
	}
	
	public string Id
	{
		get {
			// Each getter here looks up its key in the package dictionary and converts it anew on
			// each call. A missing key throws KeyNotFoundException, and a non-numeric value makes
			// float.Parse throw FormatException.
			return pack_info_from_packagesmanager["id"].ToString();
		}
	}
	
	public float Price
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["price"].ToString());
		}
	}
	
	public float PrizeMultiplier
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["mult_prize"].ToString());
		}
	}
	
	public float PrizeRange_Min
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["prize_range_min"].ToString());
		}
	}
	
	public float PrizeRange_Max
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["prize_range_max"].ToString());
		}
	}
	
	public float C_Spins_Low
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["contri_spin_low"].ToString());
		}
	}
	
	public float C_Spins_High
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["contri_spin_high"].ToString());
		}
	}
	
	public float C_Purchase
	{
		get {
			return float.Parse(pack_info_from_packagesmanager["contri_purchase"].ToString());
		}
	}
	
	public int PricePointIndex
	{
		get {
			return PackInfo.PricePointIndex;
		}
		set {
			PackInfo.PricePointIndex = value;
		}
	}
	
	public decimal DefaultPrizeAmount
	{
		get {
			return PackInfo.DefaultPrizeAmount;
		}
		set {
			PackInfo.DefaultPrizeAmount = value;
		}
	}
	
	public decimal AdditionalPrizeAmount
	{
		get {
			return PackInfo.AdditionalPrizeAmount;
		}
		set {
			PackInfo.AdditionalPrizeAmount = value;
		}
	}
	
	public DateTime ExpirationDate
	{
		get {
			return PackInfo.ExpirationDate;
		}
		set {
			PackInfo.ExpirationDate = value;
		}
	}

	public void SaveToPlayerPrefs() {
		PlayerPrefs.SetString(PREFS_PACK_INFO, PackInfo.Serialize());
		// Calls PlayerPrefs.Save right away, so the pack is flushed immediately instead of waiting
		// for a later save.
		PlayerPrefs.Save();
	}

	public string Serialize() {
		// Serialize and ToString both return the definition's JSON, the same text
		// SaveToPlayerPrefs stores.
		return ToString();
	}
	
	public override string ToString() {
		return PackInfo.Serialize();
	}
}
