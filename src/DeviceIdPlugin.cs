// Identifiers the device gives the game: its id, the app version, country, account email and ad id.
using System.Globalization;
using UnityEngine;

public static class DeviceIdPlugin
{
	public static string GetDeviceId()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>The app's version, a number such as "1.0".</summary>
	public static string GetClientVersion()
	{
		return Application.version;
	}

	/// <summary>Two-letter country code of the device region; empty when unknown.</summary>
	public static string GetCountry()
	{
		try
		{
			string code = RegionInfo.CurrentRegion.TwoLetterISORegionName;
			return code == "IV" ? string.Empty : code;
		}
		catch (System.ArgumentException)
		{
			return string.Empty;
		}
	}

	/// <summary>Email of the device account; this device has none.</summary>
	public static string GetEmail()
	{
		return string.Empty;
	}

	/// <summary>Advertising id; this device has none.</summary>
	public static string GetGoogleAdId()
	{
		return DeviceProperties.Idfa;
	}

	public static string GetMacAddress()
	{
		return DeviceProperties.MacAddress;
	}
}
