/*
 * Decides whether the app runs on a staff test device and whether the hardware is on a weak-model
 * list. CompanyDevice first matches the plugin's device id against a private list, then the
 * upper-cased MAC address against allowedAddresses. It caches the first answer through CacheResult
 * for the rest of the process, and AllowedId reads that same cached answer. isLowEndDevice does an
 * exact model lookup, which AdsComponent combines with isRunningOutOfMemory to decide whether ads
 * start at all. All state is static, and TrackingAllowed is a shared toggle flipped by
 * SwitchDevice.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class AllowedDevices
{
    private const int MIN_MEMORY_REQUIRED = 1200;
	private const int LOW_MEMORY_THRESHOLD = 128;

    /// <summary>
    /// Starts as true and nothing in this class assigns it, so Hack always returns true.
    /// </summary>
    private static bool hack_company_device = true;
	

	/// <summary>
	/// Public and static, so any code can set it directly as well as through SwitchDevice; it
	/// starts false on every launch because it is not persisted.
	/// </summary>
	public static bool TrackingAllowed = false;
	
	/// <summary>
	/// Matched with List.Contains, which is exact, case-sensitive string equality. The text
	/// compared is the plugin's MAC after ToUpper, so an entry matches only if it equals that
	/// upper-cased text character for character, separators included.
	/// </summary>
	public static readonly List<string> allowedAddresses = new List<string>() { "02:00:00:00:00:01", "02:00:00:00:00:02", "02:00:00:00:00:03", "02:00:00:00:00:04", "02:00:00:00:00:05", "02:00:00:00:0A:06", "02:00:00:00:0A:07", "02:00:00:00:00:08", "02:00:00:00:00:09", 
	   "02:00:00:00:00:0A", "02:00:00:00:00:0B", "02:00:00:00:00:0C", "02:00:00:00:00:0D", "02:00:00:00:00:0E", "02:00:00:00:00:0F", "02:00:00:00:00:10", "02:00:00:00:00:11", "02:00:00:00:00:12", "02:00:00:00:00:13", "02:00:00:00:00:14", "02:00:00:00:00:12", "02:00:00:00:00:15", "02:00:00:00:00:16",
	   "02:00:00:00:00:17", "02:00:00:00:00:18", "02:00:00:00:00:19", "02:00:00:00:00:1A", "02:00:00:00:00:1B", "02:00:00:00:00:1C", "02:00:00:00:00:1D", "02:00:00:00:00:1E", "02:00:00:00:00:1F", "02:00:00:00:00:20", "02:00:00:00:00:21", "02:00:00:00:00:22",
	   "02:00:00:00:00:23", "02:00:00:00:00:24", "02:00:00:00:00:25", "02:00:00:00:00:26", "02:00:00:00:00:27", "02:00:00:00:00:28", "02:00:00:00:00:29", "02:00:00:00:00:2A", "02:00:00:00:00:2B", "02:00:00:00:00:2C", "02:00:00:00:00:2D", "02:00:00:00:00:2E", "02:00:00:00:00:2F", "02:00:00:00:00:30", "02:00:00:00:00:31", "02:00:00:00:00:32", "02:00:00:00:00:33",
	   "02:00:00:00:00:34", "02:00:00:00:00:35", "02:00:00:00:00:36", "02:00:00:00:00:37", "02:00:00:00:00:38", "02:00:00:00:00:39", "02:00:00:00:00:3A", "02:00:00:00:00:3B", "02:00:00:00:00:3C", "02:00:00:00:00:3D", "02:00:00:00:00:3E", "02:00:00:00:00:1B",
	   "02:00:00:00:00:26", "02:00:00:00:00:3C", "02:00:00:00:00:3F", "02:00:00:00:0A:40", "020000000041", "020000000042", "020000000043", "02:00:00:00:00:44"
	};
	
	public static readonly List<string> allowedIDFAs = new List<string>() {	
		"00000000-0000-4000-8000-000000000001", "00000000-0000-4000-8000-000000000002", "00000000-0000-4000-8000-000000000003", "00000000-0000-4000-8000-000000000004", "00000000-0000-4000-8000-000000000005", "00000000-0000-4000-8000-000000000006",
		   "00000000-0000-4000-8000-000000000007", "00000000-0000-4000-8000-000000000008", "00000000-0000-4000-8000-000000000009", "00000000-0000-4000-8000-000000000010", "00000000-0000-4000-8000-000000000011", "00000000-0000-4000-8000-000000000012",
		   "00000000-0000-4000-8000-000000000013", "00000000-0000-4000-8000-000000000014", "00000000-0000-4000-8000-000000000015", "00000000-0000-4000-8000-000000000016", "00000000-0000-4000-8000-000000000017", "00000000-0000-4000-8000-000000000018",
		   "00000000-0000-4000-8000-000000000019", "00000000-0000-4000-8000-000000000020", "00000000-0000-4000-8000-000000000021", "00000000-0000-4000-8000-000000000022", "00000000-0000-4000-8000-000000000023", "00000000-0000-4000-8000-000000000024",
		   "00000000-0000-4000-8000-000000000025", "00000000-0000-4000-8000-000000000026", "00000000-0000-4000-8000-000000000027", "00000000-0000-4000-8000-000000000028", "00000000-0000-4000-8000-000000000029", "00000000-0000-4000-8000-000000000030",
		   "00000000-0000-4000-8000-000000000031", "00000000-0000-4000-8000-000000000032", "00000000-0000-4000-8000-000000000033", "00000000-0000-4000-8000-000000000034", "00000000-0000-4000-8000-000000000035", "00000000-0000-4000-8000-000000000036",
		   "00000000-0000-4000-8000-000000000030", "00000000-0000-4000-8000-000000000037", "00000000-0000-4000-8000-000000000038", "00000000-0000-4000-8000-000000000039"
	};
	
	/// <summary>
	/// Checked before the MAC list, with exact equality against DeviceIdPlugin.GetDeviceId() and no
	/// case conversion, so an entry must match the plugin's id text exactly.
	/// </summary>
	private static List<string> deviceIds = new List<string>()
	{
		"an-0000000000000001",
		"an-0000000000000002",
		"an-0000000000000003",
		"an-0000000000000004",
		"an-0000000000000005",
		"an-0000000000000006",
		"an-0000000000000007",
		"an-0000000000000008",
		"an-0000000000000009",
		"an-0000000000000010",
		"an-0000000000000011",
		"an-0000000000000012",
		"an-0000000000000013",
		"an-0000000000000014",
		"an-0000000000000015",
		"an-0000000000000016",
		"an-0000000000000017",
		"an-0000000000000018",
		"fb-100000000000001",
		"fb-100000000000002",
		"an-0000000000000021",
		"an-0000000000000022",
		"an-0000000000000023",
		"an-0000000000000024",
		"an-0000000000000025",
		"an-0000000000000026",
		"an-0000000000000027",
		"an-0000000000000028",
		"an-0000000000000029",
		"an-0000000000000030",
		"an-0000000000000031",
		"an-0000000000000032",
		"an-0000000000000033",
		"an-0000000000000034",
		"an-0000000000000035",
		"an-0000000000000036"
	};
	
	public static bool Hack
	{
		get { return hack_company_device; }
	}

	/// <summary>
	/// Inverts the flag rather than setting it, so two calls restore the original value.
	/// </summary>
	public static void SwitchDevice()
	{
		TrackingAllowed = !TrackingAllowed;
	}

	public static void Init(List<string> allowedDeviceIds)
	{
	}
	
	/// <summary>
	/// Once CacheResult sets cached, CompanyDevice never asks the plugin again in this process.
	/// Edits to the id lists after the first call, or a changed device id, have no effect until
	/// restart.
	/// </summary>
	private static bool cached = false;
	private static bool cachedValue = false;

	/// <summary>
	/// Returns on the first hit: a device-id match returns true without reading the MAC. Example:
	/// GetDeviceId() returns "an-0000000000000005", so the result is true and cached. A miss on
	/// both lists caches false just as firmly, so later calls return false without rechecking.
	/// </summary>
	public static bool CompanyDevice()
	{
		if(cached)
		{
			return cachedValue;
		}

		//Device Id Check
		string deviceId = DeviceIdPlugin.GetDeviceId();
		if(deviceIds.Contains(deviceId))
		{
			return CacheResult(true);
		}
		//Mac Address Check
		deviceId = DeviceIdPlugin.GetMacAddress().ToUpper();
		if(allowedAddresses.Contains(deviceId))
		{
			return CacheResult(true);
		}
		return CacheResult(false);
	}

	/// <summary>
	/// Stores the answer and marks it cached in one place, and returns it so each branch of
	/// CompanyDevice can return the call directly.
	/// </summary>
	private static bool CacheResult(bool value)
	{
		cachedValue = value;
		cached = true;
		return cachedValue;
	}

	/// <summary>
	/// Calls CompanyDevice, which fills the cache on first use. It always reports the MAC for a
	/// company device, even when the match came from the device-id list.
	/// </summary>
	public static string AllowedId
	{
		get
		{
			if(CompanyDevice())
			{
				return "AllowedId: mac " + DeviceIdPlugin.GetMacAddress().ToUpper();
			}
			else
			{
				return "AllowedId: None";
			}
		}
	}
	
	/// <summary>
	/// Each entry must equal DeviceProperties.DeviceModel exactly, including case and spacing.
	/// Repeated entries do not change the result of Contains.
	/// </summary>
	public static readonly List<string> LowEndDevices = new List<string>()
	{
		"samsung GT-P7510",
		"unknown MD-0697",
		"CnM CnM Touchpad 9.7",
		"unknown 1030TPC",
		"asus Transformer TF101",
		"HTC HTC6435LVW",
		"iPhone4,1",
		"iPhone5,1",
		"Acer A200",
		"TOSHIBA AT100",
		"Hewlett-Packard HP 7",
		"samsung GT-P7500",
		"Dell Venue 8 3830",
		"Motorola MZ505",
		"MID TBDC1093",
		"samsung GT-P7510",
		"unknown Lenco TAB-1014",
		"asus ME172V",
		"samsung GT-P7510",
		"Acer A200",
		"Dell Venue 8 3830",
		"Dell Venue 7 3730",
		"TOSHIBA AT100",
		"Acer A500",
		"TOSHIBA AT100",
		"unknown Stealth 9.7",
		"Quanta QTAQZ3",
		"TOSHIBA AT100",
		"motorola XT830C",
		"unknown PMP5197DULTRA",
		"TOSHIBA AT100",
		"Dell Venue 7 3730",
		"LENOVO K1",
		"Anydata G2",
		"samsung GT-P7510",
		"TOSHIBA AT100",
		"asus Transformer TF101",
		"Hisense M470BSA",
		"LGE LG-D722",
		"YIFANG NX008HD8G",
		"Motorola MZ505",
		"TOSHIBA AT100",
		"sanyo 40TL04",
		"quanta OP110",
		"Dell Venue 7 3730",
		"motorola XT626",
		"MID MID1002",
		"unknown M71",
		"SHARP SBM203SH",
		"motorola XT1025",
		"unknown QW TB-1217",
		"TOSHIBA AT100",
		"unknown MiTraveler",
		"samsung GT-P6210",
		"D.P.I,INC. TBDG773",
		"GIGABYTE Trio Stealth_10",
		"LGE VS985 4G",
		"unknown Woxter Tablet PC 76CXi",
		"unknown TB1082B",
		"samsung SM-T530",
		"unknown TB1082B",
		"samsung GT-P7510",
		"Sony Sony Tablet S",
		"unknown B7916H",
		"GIGABYTE Trio Stealth_10",
		"GW TPA60W",
		"Sony Sony Tablet S",
		"TOSHIBA AT100",
		"Polaroid PMID1000B",
		"samsung SGH-T859",
		"unknown AN7G3",
		"rockchip Tablet Planet II-v3",
		"FUJITSU F-01F",
		"samsung GT-P7500",
		"Sony Sony Tablet S",
		"PANTECH IM-A860K",
		"samsung SCH-I110",
		"HUAWEI Huawei-U8665",
		"unknown MID",
		"unknown PMID1000B_V2",
		"Velocity Micro T510a",
		"unknown MID1045",
		"MID Maxwell Lite",
		"Acer A500",
		"Sony Sony Tablet S",
		"Dell Venue 7 3730",
		"LENOVO K1",
		"samsung GT-I9100",
		"samsung GT-P7500",
		"MID MID1002",
		"MID D7d",
		"samsung SAMSUNG-SGH-I727",
		"LENOVO Lenovo K910L",
		"Acer A200",
		"unknown Dslide 971",
		"Hewlett-Packard HP 7",
		"Sony Ericsson SO-02C",
		"MID PMP3870C",
		"TOSHIBA AT100",
		"unknown A106",
		"unknown TPC7102",
		"ZTE Z995",
		"samsung SM-T530NU"
	};
	
	/// <summary>
	/// Not cached, so every call scans the whole list linearly against the current DeviceModel
	/// value.
	/// </summary>
	public static bool isLowEndDevice()
	{
		return LowEndDevices.Contains(DeviceProperties.DeviceModel);
	}
	
	public static bool isRunningOutOfMemory()
	{
		return false;
	}
}
