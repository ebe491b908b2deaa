// What the game reports about the device: platform, model, OS, language, network address, ad id, push token, and whether the clock was turned back.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using UnityEngine;

public static class DeviceProperties
{
	private const string LAST_SEEN_KEY = "device_last_seen_utc";

	private static bool? timeTravelerChecked;

	/// <summary>Push token given by the notification service once the device registered; empty before.</summary>
	public static string notificationToken { get; set; } = string.Empty;

	/// <summary>"android", "kindle", "ios", or the lower-case Unity platform name elsewhere.</summary>
	public static string Platform
	{
		get
		{
			switch (Application.platform)
			{
				case RuntimePlatform.Android:
					return SystemInfo.deviceModel.StartsWith("Amazon", StringComparison.OrdinalIgnoreCase) ? "kindle" : "android";
				case RuntimePlatform.IPhonePlayer:
					return "ios";
				default:
					return Application.platform.ToString().ToLowerInvariant();
			}
		}
	}

	public static string DeviceModel
	{
		get { return SystemInfo.deviceModel; }
	}

	public static string OSVersion
	{
		get { return SystemInfo.operatingSystem; }
	}

	/// <summary>Two-letter code of the device language.</summary>
	public static string LanguageCode
	{
		get
		{
			switch (Application.systemLanguage)
			{
				case SystemLanguage.French: return "fr";
				case SystemLanguage.German: return "de";
				case SystemLanguage.Italian: return "it";
				case SystemLanguage.Japanese: return "ja";
				case SystemLanguage.Portuguese: return "pt";
				case SystemLanguage.Russian: return "ru";
				case SystemLanguage.Spanish: return "es";
				default: return "en";
			}
		}
	}

	/// <summary>Hardware address of the first working network interface, as colon-separated hex; empty when there is none.</summary>
	public static string MacAddress
	{
		get
		{
			try
			{
				NetworkInterface nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.OperationalStatus == OperationalStatus.Up && n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
				return nic == null ? string.Empty : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")));
			}
			catch (NetworkInformationException)
			{
				return string.Empty;
			}
		}
	}

	/// <summary>Advertising id; this device has none to give.</summary>
	public static string Idfa
	{
		get { return string.Empty; }
	}

	/// <summary>The clock shows more than a day earlier than it did at an earlier start: it was set forward before and turned back since.</summary>
	public static bool timeTraveler
	{
		get
		{
			if (timeTravelerChecked == null)
			{
				DateTime now = DateTime.UtcNow;
				long lastSeenTicks;
				long.TryParse(PlayerPrefs.GetString(LAST_SEEN_KEY, "0"), out lastSeenTicks);
				DateTime lastSeen = new DateTime(Math.Max(0, Math.Min(lastSeenTicks, DateTime.MaxValue.Ticks)), DateTimeKind.Utc);
				timeTravelerChecked = now.AddDays(1) < lastSeen;
				if (now > lastSeen)
				{
					PlayerPrefs.SetString(LAST_SEEN_KEY, now.Ticks.ToString());
				}
			}
			return timeTravelerChecked.Value;
		}
	}
}
