/*
 * Holds two fixed tables of VIP level settings, one per economy version, and returns the one that
 * matches a version number. Each table is a list of dictionaries, one per level in ascending
 * order. Every dictionary carries the same five integer keys: req_points, purchase_pct, vip_pct,
 * login_pct and club_points. The version 2 table has 100 entries and the version 1 table has 25;
 * both start at a req_points of 0 and rise strictly from there. GetVipConfiguration is the only
 * public way in, and it hands back the shared static list itself rather than a copy.
 */
using System.Collections.Generic;

/// <summary>
/// Every member is static, so the class is used without an instance, and the static field
/// initializers build both tables once, before their first use. In both tables login_pct equals
/// purchase_pct in every entry, and club_points grows from each entry to the next. In version 2 the
/// percentages follow a fixed rule: at index k from 1 to 99, purchase_pct is 5k+5 and vip_pct is
/// 5k. For example, index 10 gives 55 and 50, and index 99 gives 500 and 495. The largest value in
/// either table, 86,399,531, is far below the int maximum of 2,147,483,647.
/// </summary>
public class VipEconomy {
	/* Current version number for the VIP Economy. */
	public const int currentVersion = 2;
	/// <summary>
	/// Repeats currentVersion under a second name, so both always hold 2, and either one passed to
	/// GetVipConfiguration returns the version 2 table. Because these are const values, the
	/// compiler copies them into calling code. It does the same for the default argument of
	/// GetVipConfiguration, so code built against one value keeps that value until it is
	/// recompiled. If currentVersion were raised to a number the switch has no case for, calls that
	/// rely on the default would fall through to the version 1 table.
	/// </summary>
	public const int CURRENT_ECON_VERSION = currentVersion;
	/// <summary>
	/// This is the number the switch maps explicitly to VIPConfig_v01, and that same table is what
	/// any unrecognised version number receives. Passing OLD_ECON_VERSION, 0 or 7 therefore returns
	/// the same list.
	/// </summary>
	public const int OLD_ECON_VERSION = 1;
	
	/* The VIP Level configuration: threshold values, in VIP Points, required for a player to reach each VIP Level, and the bonuses granted at that level. */
	private static List<Dictionary<string, int>> VIPConfig_v02 = new List<Dictionary<string, int>> {
		new Dictionary<string, int> {
			{ "req_points", 0 },
			{ "purchase_pct", 0 },
			{ "vip_pct", 0 },
			{ "login_pct", 0 },
			{ "club_points", 5 }	// default, not a real value
		},
		new Dictionary<string, int> {
			{ "req_points", 750 },
			{ "purchase_pct", 10 },
			{ "vip_pct", 5 },
			{ "login_pct", 10 },
			{ "club_points", 10 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2625 },
			{ "purchase_pct", 15 },
			{ "vip_pct", 10 },
			{ "login_pct", 15 },
			{ "club_points", 13 }
		},
		new Dictionary<string, int> {
			{ "req_points", 6000 },
			{ "purchase_pct", 20 },
			{ "vip_pct", 15 },
			{ "login_pct", 20 },
			{ "club_points", 15 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 11250 },
			{ "purchase_pct", 25 },
			{ "vip_pct", 20 },
			{ "login_pct", 25 },
			{ "club_points", 17 }
		},				
		new Dictionary<string, int> {
			{ "req_points", 18750 },
			{ "purchase_pct", 30 },
			{ "vip_pct", 25 },
			{ "login_pct", 30 },
			{ "club_points", 20 }
		},
		new Dictionary<string, int> {
			{ "req_points", 28875 },
			{ "purchase_pct", 35 },
			{ "vip_pct", 30 },
			{ "login_pct", 35 },
			{ "club_points", 22 }
		},
		new Dictionary<string, int> {
			{ "req_points", 42000 },
			{ "purchase_pct", 40 },
			{ "vip_pct", 35 },
			{ "login_pct", 40 },
			{ "club_points", 25 }
		},
		new Dictionary<string, int> {
			{ "req_points", 58500 },
			{ "purchase_pct", 45 },
			{ "vip_pct", 40 },
			{ "login_pct", 45 },
			{ "club_points", 30 }
		},
		new Dictionary<string, int> {
			{ "req_points", 78750 },
			{ "purchase_pct", 50 },
			{ "vip_pct", 45 },
			{ "login_pct", 50 },
			{ "club_points", 35 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 103163 },
			{ "purchase_pct", 55 },	
			{ "vip_pct", 50 },
			{ "login_pct", 55 },
			{ "club_points", 40 }
		},
		new Dictionary<string, int> {
			{ "req_points", 132154 },
			{ "purchase_pct", 60 },	
			{ "vip_pct", 55 },
			{ "login_pct", 60 },
			{ "club_points", 45 }
		},
		new Dictionary<string, int> {
			{ "req_points", 166143 },
			{ "purchase_pct", 65 },	
			{ "vip_pct", 60 },
			{ "login_pct", 65 },
			{ "club_points", 50 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 205555 },
			{ "purchase_pct", 70 },	
			{ "vip_pct", 65 },
			{ "login_pct", 70 },
			{ "club_points", 55 }
		},				
		new Dictionary<string, int> {
			{ "req_points", 250813 },
			{ "purchase_pct", 75 },	
			{ "vip_pct", 70 },
			{ "login_pct", 75 },
			{ "club_points", 60 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 302348 },
			{ "purchase_pct", 80 },	
			{ "vip_pct", 75 },
			{ "login_pct", 80 },
			{ "club_points", 65 }
		},		
		new Dictionary<string, int> {
			{ "req_points", 360590 },
			{ "purchase_pct", 85 },	
			{ "vip_pct", 80 },
			{ "login_pct", 85 },
			{ "club_points", 70 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 425974 },
			{ "purchase_pct", 90 },	
			{ "vip_pct", 85 },
			{ "login_pct", 90 },
			{ "club_points", 75 }
		},
		new Dictionary<string, int> {
			{ "req_points", 498937 },
			{ "purchase_pct", 95 },	
			{ "vip_pct", 90 },
			{ "login_pct", 95 },
			{ "club_points", 85 }
		},
		new Dictionary<string, int> {
			{ "req_points", 579916 },
			{ "purchase_pct", 100 },
			{ "vip_pct", 95 },
			{ "login_pct", 100 },
			{ "club_points", 100 }
		},
		new Dictionary<string, int> {
			{ "req_points", 669393 },
			{ "purchase_pct", 105 },
			{ "vip_pct", 100 },
			{ "login_pct", 105 },
			{ "club_points", 110 }
		},
		new Dictionary<string, int> {
			{ "req_points", 767853 },
			{ "purchase_pct", 110 },
			{ "vip_pct", 105 },
			{ "login_pct", 110 },
			{ "club_points", 125 }
		},
		new Dictionary<string, int> {
			{ "req_points", 875787 },
			{ "purchase_pct", 115 },
			{ "vip_pct", 110 },
			{ "login_pct", 115 },
			{ "club_points", 135 }
		},
		new Dictionary<string, int> {
			{ "req_points", 993689 },
			{ "purchase_pct", 120 },
			{ "vip_pct", 115 },
			{ "login_pct", 120 },
			{ "club_points", 150 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1122057 },
			{ "purchase_pct", 125 },
			{ "vip_pct", 120 },
			{ "login_pct", 125 },
			{ "club_points", 160 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1261393 },
			{ "purchase_pct", 130 },
			{ "vip_pct", 125 },
			{ "login_pct", 130 },
			{ "club_points", 175 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1412205 },
			{ "purchase_pct", 135 },
			{ "vip_pct", 130 },
			{ "login_pct", 135 },
			{ "club_points", 185 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1575001 },
			{ "purchase_pct", 140 },
			{ "vip_pct", 135 },
			{ "login_pct", 140 },
			{ "club_points", 200 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1750295 },
			{ "purchase_pct", 145 },
			{ "vip_pct", 140 },
			{ "login_pct", 145 },
			{ "club_points", 206 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1938605 },
			{ "purchase_pct", 150 },
			{ "vip_pct", 145 },
			{ "login_pct", 150 },
			{ "club_points", 213 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2140451 },
			{ "purchase_pct", 155 },
			{ "vip_pct", 150 },
			{ "login_pct", 155 },
			{ "club_points", 219 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2356357 },
			{ "purchase_pct", 160 },
			{ "vip_pct", 155 },
			{ "login_pct", 160 },
			{ "club_points", 225 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2586851 },
			{ "purchase_pct", 165 },
			{ "vip_pct", 160 },
			{ "login_pct", 165 },
			{ "club_points", 235 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2832462 },
			{ "purchase_pct", 170 },
			{ "vip_pct", 165 },
			{ "login_pct", 170 },
			{ "club_points", 245 }
		},
		new Dictionary<string, int> {
			{ "req_points", 3093725 },
			{ "purchase_pct", 175 },
			{ "vip_pct", 170 },
			{ "login_pct", 175 },
			{ "club_points", 255 }
		},
		new Dictionary<string, int> {
			{ "req_points", 3371221 },
			{ "purchase_pct", 180 },
			{ "vip_pct", 175 },
			{ "login_pct", 180 },
			{ "club_points", 275 }
		},
		new Dictionary<string, int> {
			{ "req_points", 3665536 },
			{ "purchase_pct", 185 },
			{ "vip_pct", 180 },
			{ "login_pct", 185 },
			{ "club_points", 288 }
		},
		new Dictionary<string, int> {
			{ "req_points", 3977261 },
			{ "purchase_pct", 190 },
			{ "vip_pct", 185 },
			{ "login_pct", 190 },
			{ "club_points", 301 }
		},
		new Dictionary<string, int> {
			{ "req_points", 4306991 },
			{ "purchase_pct", 195 },
			{ "vip_pct", 190 },
			{ "login_pct", 195 },
			{ "club_points", 312 }
		},
		new Dictionary<string, int> {
			{ "req_points", 4655327 },
			{ "purchase_pct", 200 },
			{ "vip_pct", 195 },
			{ "login_pct", 200 },
			{ "club_points", 325 }
		},
		new Dictionary<string, int> {
			{ "req_points", 5022873 },
			{ "purchase_pct", 205 },
			{ "vip_pct", 200 },
			{ "login_pct", 205 },
			{ "club_points", 337 }
		},
		new Dictionary<string, int> {
			{ "req_points", 5410239 },
			{ "purchase_pct", 210 },
			{ "vip_pct", 205 },
			{ "login_pct", 210 },
			{ "club_points", 349 }
		},
		new Dictionary<string, int> {
			{ "req_points", 5818038 },
			{ "purchase_pct", 215 },
			{ "vip_pct", 210 },
			{ "login_pct", 215 },
			{ "club_points", 361 }
		},
		new Dictionary<string, int> {
			{ "req_points", 6246887 },
			{ "purchase_pct", 220 },
			{ "vip_pct", 215 },
			{ "login_pct", 220 },
			{ "club_points", 375 }
		},
		new Dictionary<string, int> {
			{ "req_points", 6697409 },
			{ "purchase_pct", 225 },
			{ "vip_pct", 220 },
			{ "login_pct", 225 },
			{ "club_points", 389 }
		},
		new Dictionary<string, int> {
			{ "req_points", 7170230 },
			{ "purchase_pct", 230 },
			{ "vip_pct", 225 },
			{ "login_pct", 230 },
			{ "club_points", 401 }
		},
		new Dictionary<string, int> {
			{ "req_points", 7665980 },
			{ "purchase_pct", 235 },
			{ "vip_pct", 230 },
			{ "login_pct", 235 },
			{ "club_points", 413 }
		},
		new Dictionary<string, int> {
			{ "req_points", 8185292 },
			{ "purchase_pct", 240 },
			{ "vip_pct", 235 },
			{ "login_pct", 240 },
			{ "club_points", 425 }
		},
		new Dictionary<string, int> {
			{ "req_points", 8728807 },
			{ "purchase_pct", 245 },
			{ "vip_pct", 240 },
			{ "login_pct", 245 },
			{ "club_points", 440 }
		},
		new Dictionary<string, int> {
			{ "req_points", 9297164 },
			{ "purchase_pct", 250 },
			{ "vip_pct", 245 },
			{ "login_pct", 250 },
			{ "club_points", 465 }
		},
		new Dictionary<string, int> {
			{ "req_points", 9891061 },
			{ "purchase_pct", 255 },
			{ "vip_pct", 250 },
			{ "login_pct", 255 },
			{ "club_points", 480 }
		},
		new Dictionary<string, int> {
			{ "req_points", 10511197 },
			{ "purchase_pct", 260 },
			{ "vip_pct", 255 },
			{ "login_pct", 260 },
			{ "club_points", 500 }
		},
		new Dictionary<string, int> {
			{ "req_points", 11158280 },
			{ "purchase_pct", 265 },
			{ "vip_pct", 260 },
			{ "login_pct", 265 },
			{ "club_points", 519 }
		},
		new Dictionary<string, int> {
			{ "req_points", 11833022 },
			{ "purchase_pct", 270 },
			{ "vip_pct", 265 },
			{ "login_pct", 270 },
			{ "club_points", 538 }
		},
		new Dictionary<string, int> {
			{ "req_points", 12536138 },
			{ "purchase_pct", 275 },
			{ "vip_pct", 270 },
			{ "login_pct", 275 },
			{ "club_points", 557 }
		},
		new Dictionary<string, int> {
			{ "req_points", 13268353 },
			{ "purchase_pct", 280 },
			{ "vip_pct", 275 },
			{ "login_pct", 280 },
			{ "club_points", 575 }
		},
		new Dictionary<string, int> {
			{ "req_points", 14030392 },
			{ "purchase_pct", 285 },
			{ "vip_pct", 280 },
			{ "login_pct", 285 },
			{ "club_points", 594 }
		},
		new Dictionary<string, int> {
			{ "req_points", 14822989 },
			{ "purchase_pct", 290 },
			{ "vip_pct", 285 },
			{ "login_pct", 290 },
			{ "club_points", 613 }
		},
		new Dictionary<string, int> {
			{ "req_points", 15646882 },
			{ "purchase_pct", 295 },
			{ "vip_pct", 290 },
			{ "login_pct", 295 },
			{ "club_points", 632 }
		},
		new Dictionary<string, int> {
			{ "req_points", 16502812 },
			{ "purchase_pct", 300 },
			{ "vip_pct", 295 },
			{ "login_pct", 300 },
			{ "club_points", 650 }
		},
		new Dictionary<string, int> {
			{ "req_points", 17391528 },
			{ "purchase_pct", 305 },
			{ "vip_pct", 300 },
			{ "login_pct", 305 },
			{ "club_points", 657 }
		},
		new Dictionary<string, int> {
			{ "req_points", 18313781 },
			{ "purchase_pct", 310 },
			{ "vip_pct", 305 },
			{ "login_pct", 310 },
			{ "club_points", 665 }
		},
		new Dictionary<string, int> {
			{ "req_points", 19270330 },
			{ "purchase_pct", 315 },
			{ "vip_pct", 310 },
			{ "login_pct", 315 },
			{ "club_points", 672 }
		},
		new Dictionary<string, int> {
			{ "req_points", 20261936 },
			{ "purchase_pct", 320 },
			{ "vip_pct", 315 },
			{ "login_pct", 320 },
			{ "club_points", 680 }
		},
		new Dictionary<string, int> {
			{ "req_points", 21289366 },
			{ "purchase_pct", 325 },
			{ "vip_pct", 320 },
			{ "login_pct", 325 },
			{ "club_points", 687 }
		},
		new Dictionary<string, int> {
			{ "req_points", 22353392 },
			{ "purchase_pct", 330 },
			{ "vip_pct", 325 },
			{ "login_pct", 330 },
			{ "club_points", 695 }
		},
		new Dictionary<string, int> {
			{ "req_points", 23454790 },
			{ "purchase_pct", 335 },
			{ "vip_pct", 330 },
			{ "login_pct", 335 },
			{ "club_points", 702 }
		},
		new Dictionary<string, int> {
			{ "req_points", 24594340 },
			{ "purchase_pct", 340 },
			{ "vip_pct", 335 },
			{ "login_pct", 340 },
			{ "club_points", 710 }
		},
		new Dictionary<string, int> {
			{ "req_points", 25772830 },
			{ "purchase_pct", 345 },
			{ "vip_pct", 340 },
			{ "login_pct", 345 },
			{ "club_points", 717 }
		},
		new Dictionary<string, int> {
			{ "req_points", 26991047 },
			{ "purchase_pct", 350 },
			{ "vip_pct", 345 },
			{ "login_pct", 350 },
			{ "club_points", 725 }
		},
		new Dictionary<string, int> {
			{ "req_points", 28249788 },
			{ "purchase_pct", 355 },
			{ "vip_pct", 350 },
			{ "login_pct", 355 },
			{ "club_points", 733 }
		},
		new Dictionary<string, int> {
			{ "req_points", 29549851 },
			{ "purchase_pct", 360 },
			{ "vip_pct", 355 },
			{ "login_pct", 360 },
			{ "club_points", 741 }
		},
		new Dictionary<string, int> {
			{ "req_points", 30892039 },
			{ "purchase_pct", 365 },
			{ "vip_pct", 360 },
			{ "login_pct", 365 },
			{ "club_points", 749 }
		},
		new Dictionary<string, int> {
			{ "req_points", 32277161 },
			{ "purchase_pct", 370 },
			{ "vip_pct", 365 },
			{ "login_pct", 370 },
			{ "club_points", 758 }
		},
		new Dictionary<string, int> {
			{ "req_points", 33706029 },
			{ "purchase_pct", 375 },
			{ "vip_pct", 370 },			
			{ "login_pct", 375 },
			{ "club_points", 766 }
		},
		new Dictionary<string, int> {
			{ "req_points", 35179517 },
			{ "purchase_pct", 380 },
			{ "vip_pct", 375 },
			{ "login_pct", 380 },
			{ "club_points", 774 }
		},
		new Dictionary<string, int> {
			{ "req_points", 36698506 },
			{ "purchase_pct", 385 },
			{ "vip_pct", 380 },
			{ "login_pct", 385 },
			{ "club_points", 782 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 38263884 },
			{ "purchase_pct", 390 },
			{ "vip_pct", 385 },
			{ "login_pct", 390 },
			{ "club_points", 790 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 39876541 },
			{ "purchase_pct", 395 },
			{ "vip_pct", 390 },
			{ "login_pct", 395 },
			{ "club_points", 800 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 41537375 },
			{ "purchase_pct", 400 },
			{ "vip_pct", 395 },
			{ "login_pct", 400 },
			{ "club_points", 808 }
		},		
		new Dictionary<string, int> {
			{ "req_points", 43247291 },
			{ "purchase_pct", 405 },
			{ "vip_pct", 400 },
			{ "login_pct", 405 },
			{ "club_points", 816 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 45007196 },
			{ "purchase_pct", 410 },
			{ "vip_pct", 405 },
			{ "login_pct", 410 },
			{ "club_points", 824 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 46818005 },
			{ "purchase_pct", 415 },
			{ "vip_pct", 410 },
			{ "login_pct", 415 },
			{ "club_points", 832 }
		},
		new Dictionary<string, int> {
			{ "req_points", 48680638 },
			{ "purchase_pct", 420 },
			{ "vip_pct", 415 },
			{ "login_pct", 420 },
			{ "club_points", 840 }
		},
		new Dictionary<string, int> {
			{ "req_points", 50596021 },
			{ "purchase_pct", 425 },
			{ "vip_pct", 420 },
			{ "login_pct", 425 },
			{ "club_points", 848 }
		},
		new Dictionary<string, int> {
			{ "req_points", 52565084 },
			{ "purchase_pct", 430 },
			{ "vip_pct", 425 },
			{ "login_pct", 430 },
			{ "club_points", 856 }
		},
		new Dictionary<string, int> {
			{ "req_points", 54588764 },
			{ "purchase_pct", 435 },
			{ "vip_pct", 430 },
			{ "login_pct", 435 },
			{ "club_points", 864 }
		},
		new Dictionary<string, int> {
			{ "req_points", 56668003 },
			{ "purchase_pct", 440 },
			{ "vip_pct", 435 },
			{ "login_pct", 440 },
			{ "club_points", 872 }
		},
		new Dictionary<string, int> {
			{ "req_points", 58803747 },
			{ "purchase_pct", 445 },
			{ "vip_pct", 440 },
			{ "login_pct", 445 },
			{ "club_points", 880 }
		},
		new Dictionary<string, int> {
			{ "req_points", 60997266 },
			{ "purchase_pct", 450 },
			{ "vip_pct", 445 },
			{ "login_pct", 450 },
			{ "club_points", 888 }
		},
		new Dictionary<string, int> {
			{ "req_points", 63249844 },
			{ "purchase_pct", 455 },
			{ "vip_pct", 450 },
			{ "login_pct", 455 },
			{ "club_points", 896 }
		},
		new Dictionary<string, int> {
			{ "req_points", 65562779 },
			{ "purchase_pct", 460 },
			{ "vip_pct", 455 },
			{ "login_pct", 460 },
			{ "club_points", 904 }
		},
		new Dictionary<string, int> {
			{ "req_points", 67937383 },
			{ "purchase_pct", 465 },
			{ "vip_pct", 460 },
			{ "login_pct", 465 },
			{ "club_points", 912 }
		},
		new Dictionary<string, int> {
			{ "req_points", 70374983 },
			{ "purchase_pct", 470 },
			{ "vip_pct", 465 },
			{ "login_pct", 470 },
			{ "club_points", 920 }
		},
		new Dictionary<string, int> {
			{ "req_points", 72876918 },
			{ "purchase_pct", 475 },
			{ "vip_pct", 470 },
			{ "login_pct", 475 },
			{ "club_points", 928 }
		},
		new Dictionary<string, int> {
			{ "req_points", 75444544 },
			{ "purchase_pct", 480 },
			{ "vip_pct", 475 },
			{ "login_pct", 480 },
			{ "club_points", 936 }
		},
		new Dictionary<string, int> {
			{ "req_points", 78079228 },
			{ "purchase_pct", 485 },
			{ "vip_pct", 480 },
			{ "login_pct", 485 },
			{ "club_points", 944 }
		},
		new Dictionary<string, int> {
			{ "req_points", 80782354 },
			{ "purchase_pct", 490 },
			{ "vip_pct", 485 },
			{ "login_pct", 490 },
			{ "club_points", 952 }
		},
		new Dictionary<string, int> {
			{ "req_points", 83555318 },
			{ "purchase_pct", 495 },
			{ "vip_pct", 490 },
			{ "login_pct", 495 },
			{ "club_points", 960 }
		},
		new Dictionary<string, int> {
			{ "req_points", 86399531 },
			{ "purchase_pct", 500 },
			{ "vip_pct", 495 },
			{ "login_pct", 500 },
			{ "club_points", 968 }
		}				
	};
	
	/// <summary>
	/// This is the version 1 level table, returned for version 1 and for every version number other
	/// than 2. It has 25 entries ending at a req_points of 2,511,200. Its rewards rise in uneven
	/// steps. purchase_pct climbs by 10 up to 140 at index 14, then by 20 up to 300 at index 22,
	/// then jumps to 350 and 400. vip_pct climbs by 5 up to 100 at index 20, then goes 110, 120,
	/// 130 and 150. For a total of 5,000 points, the highest entry whose req_points is at most
	/// 5,000 is index 3 here (4,450). In version 2 it is only index 2 (2,625).
	/// </summary>
	private static List<Dictionary<string, int>> VIPConfig_v01 = new List<Dictionary<string, int>> {
		new Dictionary<string, int> {
			{ "req_points", 0 },
			{ "purchase_pct", 0 },
			{ "vip_pct", 0 },
			{ "login_pct", 0 },
			{ "club_points", 0 } // default, not a real value
		},
		new Dictionary<string, int> {
			{ "req_points", 750 },
			{ "purchase_pct", 10 },
			{ "vip_pct", 5 },
			{ "login_pct", 10 },
			{ "club_points", 10 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2350 },
			{ "purchase_pct", 20 },
			{ "vip_pct", 10 },
			{ "login_pct", 20 },
			{ "club_points", 15 }
		},
		new Dictionary<string, int> {
			{ "req_points", 4450 },
			{ "purchase_pct", 30 },
			{ "vip_pct", 15 },
			{ "login_pct", 30 },
			{ "club_points", 20 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 7550 },
			{ "purchase_pct", 40 },
			{ "vip_pct", 20 },
			{ "login_pct", 40 },
			{ "club_points", 25 }
		},				
		new Dictionary<string, int> {
			{ "req_points", 11800 },
			{ "purchase_pct", 50 },
			{ "vip_pct", 25 },
			{ "login_pct", 50 },
			{ "club_points", 35 }
		},
		new Dictionary<string, int> {
			{ "req_points", 16800 },
			{ "purchase_pct", 60 },
			{ "vip_pct", 30 },
			{ "login_pct", 60 },
			{ "club_points", 45 }
		},
		new Dictionary<string, int> {
			{ "req_points", 23800 },
			{ "purchase_pct", 70 },
			{ "vip_pct", 35 },
			{ "login_pct", 70 },
			{ "club_points", 55 }
		},
		new Dictionary<string, int> {
			{ "req_points", 32600 },
			{ "purchase_pct", 80 },
			{ "vip_pct", 40 },
			{ "login_pct", 80 },
			{ "club_points", 65 }
		},
		new Dictionary<string, int> {
			{ "req_points", 43200 },
			{ "purchase_pct", 90 },
			{ "vip_pct", 45 },
			{ "login_pct", 90 },
			{ "club_points", 75 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 56800 },
			{ "purchase_pct", 100 },
			{ "vip_pct", 50 },
			{ "login_pct", 100 },
			{ "club_points", 100 }
		},
		new Dictionary<string, int> {
			{ "req_points", 71400 },
			{ "purchase_pct", 110 },
			{ "vip_pct", 55 },
			{ "login_pct", 110 },
			{ "club_points", 125 }
		},
		new Dictionary<string, int> {
			{ "req_points", 88300 },
			{ "purchase_pct", 120 },
			{ "vip_pct", 60 },
			{ "login_pct", 120 },
			{ "club_points", 150 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 107200 },
			{ "purchase_pct", 130 },	
			{ "vip_pct", 65 },
			{ "login_pct", 130 },
			{ "club_points", 175 }
		},				
		new Dictionary<string, int> {
			{ "req_points", 129200 },
			{ "purchase_pct", 140 },	
			{ "vip_pct", 70 },
			{ "login_pct", 140 },
			{ "club_points", 200 }
		},					
		new Dictionary<string, int> {
			{ "req_points", 155200 },
			{ "purchase_pct", 160 },	
			{ "vip_pct", 75 },
			{ "login_pct", 160 },
			{ "club_points", 225 }
		},		
		new Dictionary<string, int> {
			{ "req_points", 195200 },
			{ "purchase_pct", 180 },	
			{ "vip_pct", 80 },
			{ "login_pct", 180 },
			{ "club_points", 275 }
		},	
		new Dictionary<string, int> {
			{ "req_points", 250200 },
			{ "purchase_pct", 200 },	
			{ "vip_pct", 85 },
			{ "login_pct", 200 },
			{ "club_points", 325 }
		},
		new Dictionary<string, int> {
			{ "req_points", 320200 },
			{ "purchase_pct", 220 },	
			{ "vip_pct", 90 },
			{ "login_pct", 220 },
			{ "club_points", 375 }
		},
		new Dictionary<string, int> {
			{ "req_points", 425200 },
			{ "purchase_pct", 240 },	
			{ "vip_pct", 95 },
			{ "login_pct", 240 },
			{ "club_points", 425 }
		},
		new Dictionary<string, int> {
			{ "req_points", 550200 },
			{ "purchase_pct", 260 },
			{ "vip_pct", 100 },
			{ "login_pct", 260 },
			{ "club_points", 500 }
		},
		new Dictionary<string, int> {
			{ "req_points", 701200 },
			{ "purchase_pct", 280 },
			{ "vip_pct", 110 },
			{ "login_pct", 280 },
			{ "club_points", 575 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1011200 },
			{ "purchase_pct", 300 },
			{ "vip_pct", 120 },
			{ "login_pct", 300 },
			{ "club_points", 650 }
		},
		new Dictionary<string, int> {
			{ "req_points", 1511200 },
			{ "purchase_pct", 350 },
			{ "vip_pct", 130 },
			{ "login_pct", 350 },
			{ "club_points", 725 }
		},
		new Dictionary<string, int> {
			{ "req_points", 2511200 },
			{ "purchase_pct", 400 },
			{ "vip_pct", 150 },
			{ "login_pct", 400 },
			{ "club_points", 800 }
		}				
	};	
	
	/* Helper method for retrieving the VIP Configuration for a given economy version. */
	public static List<Dictionary<string, int>> GetVipConfiguration(int version = currentVersion) {
		// The switch matches on the exact integer, so only 2 selects the version 2 table. The
		// values 1 and 0, negative numbers and any larger number such as 3 all reach the default
		// branch, and no exception is raised for a version that has no table. The value returned
		// is the static field itself. A caller that adds, removes or edits entries, or changes a
		// value inside one of the dictionaries, therefore changes what every later call receives
		// anywhere in the program.
		switch (version) {
			// Example: GetVipConfiguration() with no argument uses the default of currentVersion,
			// which is 2, and lands here. It returns the 100-entry table whose last entry requires
			// 86,399,531 points and grants purchase_pct 500, vip_pct 495, login_pct 500 and
			// club_points 968.
			case 2:  return VIPConfig_v02;
			// Case 1 is stacked on default, so version 1 and every unmatched number share one
			// return. Removing the default label would leave a path with no return value, and the
			// method would no longer compile.
			case 1:
			default: return VIPConfig_v01; 
		}
	}
}
