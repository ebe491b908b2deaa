using System;
using MiniJSON;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Vault state that is written to player preferences; only fields marked SavedProperty go into or
/// come out of the JSON.
/// </summary>
public class VaultPackDefinition {
	
	private class SavedProperty: Attribute {}
	
	[SavedProperty] public Dictionary<string, object> pack_info_from_packagesmanager = null;
	[SavedProperty] public decimal DefaultPrizeAmount = 0;
	[SavedProperty] public decimal AdditionalPrizeAmount = 0;
	[SavedProperty] public int PricePointIndex = -1;
	[SavedProperty] public DateTime ExpirationDate = DateTime.MinValue;
	
	/// <summary>
	/// Fields missing from the JSON keep their defaults; a conversion failure is logged and the
	/// partly filled object is returned instead of throwing.
	/// </summary>
	public static VaultPackDefinition Deserialize(string jsonString) {
		Dictionary<string, object> jsonObject = Json.Deserialize(jsonString) as Dictionary<string, object>;

		// versions prior to now had a different dee fix handling vault packages, so need to account for this
		if (jsonObject.ContainsKey("pack_info_from_packagesmanager")) {
			var packageInfo = jsonObject["pack_info_from_packagesmanager"] as Dictionary<string, object>;
			if (packageInfo != null && packageInfo.ContainsKey("id")) {
				// Stored ids are made to carry the current dee fix so they match the ids built in
				// RegisterVaultPackages.
				packageInfo["id"] = TransformOldPackageName((string)packageInfo["id"]);
			}
		}
		
		VaultPackDefinition vaultPackDefinition = new VaultPackDefinition();
		try {
			// get all fields in class VaultPack
			FieldInfo[] fields = typeof(VaultPackDefinition).GetFields();
			foreach(FieldInfo f in fields) {
				// get attributes of each field
				object[] attr = f.GetCustomAttributes(false);
				foreach(object a in attr) {
					// if field has attribute SavedProperty, set value of the field in our new VaultPack, which is default constructed if the field wasn't present in jsonObject
					if((a is SavedProperty) && jsonObject.ContainsKey(f.Name)) {
						// since json is all string/int/long/double/dictionary/array/null, need to cast json data to the type of the VaultPack field
						f.SetValue(vaultPackDefinition, Convert.ChangeType(jsonObject[f.Name], f.FieldType));
					}
				}
			}
		} catch(Exception e) {
			UnityEngine.Debug.LogError("VaultPackDefinition.Deserialize() :: Error de-serializing " + jsonString + " to VaultPackDefinition: " + e.Message + "; Returning " + vaultPackDefinition.ToString());
		}
		
		return vaultPackDefinition;
	}
	
	public string Serialize() {
		return ToString();
	}
	
	/// <summary>
	/// The JSON is built by hand, one "name":value pair per marked field joined by commas, with
	/// each value passed through Json.Serialize.
	/// </summary>
	public override string ToString() {
		string jsonString = string.Empty;
		FieldInfo[] fields = this.GetType().GetFields();
		foreach(FieldInfo f in fields) {
			object[] attr = f.GetCustomAttributes(false);
			foreach(object a in attr) {
				if(a is SavedProperty) {
					if(!string.IsNullOrEmpty(jsonString)) {
						jsonString += ",";
					}
					jsonString += string.Format("\"{0}\":{1}", f.Name, Json.Serialize(f.GetValue(this)));
				}
			}
		}
		return "{" + jsonString + "}";
	}
	
	public static string TransformOldPackageName(string id) {
		string deeFix = PackagesManager.GetDeeFix();
		// The check skips ids that already contain the dee fix, so running this twice on one id
		// leaves it unchanged.
		if (!string.IsNullOrEmpty(deeFix) && !id.Contains(deeFix)) 
		{
			// deefix is needed, check to see if id has vault in it.
			id = id.Replace("vault", string.Format("{0}vault", deeFix));
		} 
		return id;
	}
	
}
