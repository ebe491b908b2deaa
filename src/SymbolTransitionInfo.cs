/*
 * Builds the list of up to three symbol-sprite and description pairs that a reel transition screen
 * shows for the current level; SymbolTransitionUI reads the list in order. GetSymbolInfoPairs
 * walks a fixed list of symbol names. It keeps the ones the current machine offers, plus four
 * pseudo-entries it always considers, and looks up a localized description for each through
 * GetInfoBasedOnString and its per-feature helpers. It drops any name whose text comes back empty.
 * BlazingFactory machines skip all of that and get a fixed list chosen by factory mode. Every
 * helper is static and reads LevelManager.CurrentLevel and the SlotsEngine machine directly, so
 * both must be set before the first call.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
            
public class SymbolTransitionInfo : MonoBehaviour
{
	//contains a list of all symbols a slot machine has
	private static string[] symbolNames = new string[]
	{
		"multiplier",
		SlotMachine.SYMBOL_FREESPIN,
		SlotMachine.SYMBOL_MINIGAME,
		SlotMachine.SYMBOL_SCATTER,
		"bad",
		"additionalInfo",
		SlotMachine.SYMBOL_WILD,
		SlotMachine.SYMBOL_JACKPOT,
		"topSymbol"
	};


	//returns symbol/text pairing
	public static List<SymbolInfoPair> GetSymbolInfoPairs()
	{
		// BlazingFactory returns early with its fixed per-mode list, which bypasses the three-item
		// cap, the availability check, the jackpot exclusion and the sort below.
		if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.BlazingFactory)
		{
			return GetBlazingFactoryInfo(LevelManager.CurrentLevel.factoryMode);
		}

		List<SymbolInfoPair> infoPairs = new List<SymbolInfoPair>();

		for (int i = 0; i < symbolNames.Length; i++)
		{
			// This check runs before any lookup, so no further localization is done once three
			// pairs are in hand. For example, if the first three names each yield a pair, the
			// remaining six are never looked at.
			if (infoPairs.Count >= 3) { break; }

			//skip sections
			if (symbolNames[i] == SlotMachine.SYMBOL_JACKPOT
				&& (LevelManager.CurrentLevel.isGameEvent || LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.TheFruit || LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.CasinoDeluxe || LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Bees))
			{
				// Jackpot is left out for game-event levels and for TheFruit, CasinoDeluxe and
				// Bees machines even when the machine offers it, which leaves its place free for a
				// later name.
				continue;
			}


			// A real symbol counts only if the current machine reports it available. The four
			// pseudo-names pass regardless and are filtered afterwards by their text or by machine
			// type.
			if (MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.IsSymbolAvailable(symbolNames[i]) || symbolNames[i] == "multiplier" || symbolNames[i] == "bad" || symbolNames[i] == "additionalInfo" || symbolNames[i] == "topSymbol")
			{
				// An empty string here means there is no description for this machine type; the
				// name is then dropped without using up one of the three places.
				string text = GetInfoBasedOnString(symbolNames[i]);

				if (!string.IsNullOrEmpty(text) && infoPairs.Count < 3)
				{
					// The sprite name stored for this entry is the last element of the machine's
					// lineSymbols list, so that list must be non-empty whenever topSymbol text is
					// found.
					if (symbolNames[i] == "topSymbol")
					{
						//turn topsymbol into not-null symbol since its made of layers
						infoPairs.Add(new SymbolInfoPair(MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineSymbols[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.lineSymbols.Count - 1], text));
					}
					else if (symbolNames[i] == "bad")
					{
						//theres 1 case where we want to use the bad symbol, so use it
						if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Pits)
						{
							// Bad and multiplier entries are stored under fixed sprite names ("00"
							// here, "13" below) rather than under their pseudo-names, and only on
							// Pits machines; on any other machine they add nothing even when text
							// exists.
							infoPairs.Add(new SymbolInfoPair("00", text));
						}
					}
					else if (symbolNames[i] == "multiplier")
					{
						//theres 1 case where we want to use the multi, so use it
						if (LevelManager.CurrentLevel.machineType == SlotMachine.MachineType.Pits)
						{
							infoPairs.Add(new SymbolInfoPair("13", text));
						}
					}
					else
					{
						// Every other accepted name becomes the sprite name itself. This includes
						// additionalInfo, whose pair SymbolTransitionUI shows as a text-only row
						// with the symbol sprite hidden.
						infoPairs.Add(new SymbolInfoPair(symbolNames[i], text));
					}
				}
			}
		}

		//sort the symbol info pairs (additionalInfo always at the end)
		infoPairs.Sort(delegate (SymbolInfoPair x, SymbolInfoPair y)
		{
			// The comparator returns 0 for equal names, 1 when the left pair is additionalInfo,
			// and -1 in every other case, including when only the right pair is additionalInfo.
			if (x.symbolName == y.symbolName)
			{
				return 0;
			}
			if (x == null && y == null)
			{
				return 0;
			}
			else
			{
				if (x.symbolName == "additionalInfo")
				{
					return 1;
				}
			}

			return -1;
		}
		);


		// The result holds zero to three pairs; it is empty when no name produced text before the
		// walk ended.
		return infoPairs;
	}



	/// <summary>
	/// Maps a symbol name to its description for the current machine type. A name that matches no
	/// case, or a helper that returns empty, gives string.Empty, which GetSymbolInfoPairs treats as
	/// a signal to skip that name.
	/// </summary>
	private static string GetInfoBasedOnString(string symbol)
	{
		switch (symbol)
		{
			case "bo":
				return GetBonusInfo(LevelManager.CurrentLevel.machineType);
			case "wi":
				return GetWildInfo(LevelManager.CurrentLevel.machineType);
			case "jp":
				return GetJackpotInfo(LevelManager.CurrentLevel.machineType);
			case "sc":
				return GetScatterInfo();
			case "mg":
				return GetMinigameInfo(LevelManager.CurrentLevel.machineType);
			case "additionalInfo":
				return GetAdditionalInfo(LevelManager.CurrentLevel.machineType);
			case "topSymbol":
				return GetTopSymbolInfo(LevelManager.CurrentLevel.machineType);
			case "bad":
				return GetBadSymbolInfo(LevelManager.CurrentLevel.machineType);
			case "multiplier":
				return GetMultiplierInfo(LevelManager.CurrentLevel.machineType);
		}

		return string.Empty;
	}

	/// <summary>
	/// Unlike the bonus and minigame lookups, the default branch returns a shared key's text, so
	/// wilds get a description on every machine type not listed. BlazingSevens and DoubleDiamond
	/// share one key, as do Casino and CasinoDeluxe, and Catapult and Sharknado.
	/// </summary>
	private static string GetWildInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.Stacked:
				return Localization.Localize("reel_stacked_info");
			case SlotMachine.MachineType.BlazingSevens:
				return Localization.Localize("reel_2x_wild_info");
			case SlotMachine.MachineType.Starburst:
				return Localization.Localize("reel_starburst_info");
			case SlotMachine.MachineType.SuperWoman:
				return Localization.Localize("reel_superwoman_wi_info");
			case SlotMachine.MachineType.WomanDeluxe:
				return Localization.Localize("reel_womanDeluxe_wi_info");
			case SlotMachine.MachineType.DoubleDiamond:
				return Localization.Localize("reel_2x_wild_info");
			case SlotMachine.MachineType.CasinoDeluxe:
			case SlotMachine.MachineType.Casino:
				return Localization.Localize("reel_casino_respin_wi_info");
			case SlotMachine.MachineType.MeltyReels:
				return Localization.Localize("reel_melty_wi_info", "Wilds appear during Bonus Spins!");
			case SlotMachine.MachineType.Catapult:
			case SlotMachine.MachineType.Sharknado:
				return Localization.Localize("reel_catapult_wi_info", "Counts as any symbol");
			default:
				return Localization.Localize("all_wilds_info");
		}
	}


	/// <summary>
	/// Machine types not listed return an empty string, so the bonus symbol gets no row on them.
	/// Werewolf and Werewolf2, Casino and CasinoDeluxe, MysteryStacks and MysteryStacks2, and
	/// FlamingPhoenix and PhoenixDeluxe each share one key.
	/// </summary>
	private static string GetBonusInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.ReelsOne:
				return Localization.Localize("reel1_bo_info");
			case SlotMachine.MachineType.FiveStar:
				return Localization.Localize("reel_5star_bo_info");
			case SlotMachine.MachineType.Knight:
				return Localization.Localize("reel_knight_bo_info");
			case SlotMachine.MachineType.Pyramid:
				return Localization.Localize("reel_pyramid_bo_info");
			case SlotMachine.MachineType.AtlantisCity:
				return Localization.Localize("reel_atlantis_bo_info");
			case SlotMachine.MachineType.BirthdayParty:
				return Localization.Localize("reel_birthday_bo_info");
			case SlotMachine.MachineType.Plato:
				return Localization.Localize("reel_plato_bo_info");
			case SlotMachine.MachineType.Werewolf:
			case SlotMachine.MachineType.Werewolf2:
				return Localization.Localize("reel_werewolf_bo_info");
			case SlotMachine.MachineType.Casino:
			case SlotMachine.MachineType.CasinoDeluxe:
				return Localization.Localize("reel_casino_bo_info");
			case SlotMachine.MachineType.Chicken:
				return Localization.Localize("reel_chicken_bo_info");
			case SlotMachine.MachineType.WaysOne:
				return Localization.Localize("reel_waysone_bo_info");
			case SlotMachine.MachineType.MysteryStacks:
			case SlotMachine.MachineType.MysteryStacks2:
				return Localization.Localize("reel_mystery_stacks_bo_info");
			case SlotMachine.MachineType.FlamingPhoenix:
			case SlotMachine.MachineType.PhoenixDeluxe:
				return Localization.Localize("reel_phoenix_bo_info");
			case SlotMachine.MachineType.GoldenDragon:
				return Localization.Localize("reel_dragon_bo_info");
			case SlotMachine.MachineType.WealthGod:
				return Localization.Localize("reel_wealthgod_bo_info");
			case SlotMachine.MachineType.ThunderBuffalo:
				return Localization.Localize("reel_buffalo_bo_info");
			case SlotMachine.MachineType.WomanDeluxe:
				return Localization.Localize("reel_womanDeluxe_bo_info");
			case SlotMachine.MachineType.SuperWoman:
				return Localization.Localize("reel_superWoman_bo_info");
			case SlotMachine.MachineType.Pits:
				return Localization.Localize("reel_pits_bo_info");
			case SlotMachine.MachineType.TheFruit:
				return Localization.Localize("reel_theFruit_bo_info", "Flips to become another symbol!");

			case SlotMachine.MachineType.MeltyReels:
				return Localization.Localize("reel_melty_bo_info", "Bonus Unblocks Outer Symbols!");
			case SlotMachine.MachineType.Bees:
				return Localization.Localize("reel_bees_bo_info", "3 earns Free Spins with Locking Wilds!");
			case SlotMachine.MachineType.Catapult:
				return Localization.Localize("reel_catapult_bo_info", "3 earns Free Spins");
			case SlotMachine.MachineType.Sharknado:
				return Localization.Localize("reel_sharknado_bo_info", "5 earns Free Spins with Stacked Wilds");

			default:
				return string.Empty;
		}
	}


	/// <summary>
	/// Only ReelsOne and Stacked derive the text from the level's configured minigame.
	/// FortunateWheel has its own key, and every other machine type gets none, which drops the
	/// minigame row.
	/// </summary>
	private static string GetMinigameInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.ReelsOne:
			case SlotMachine.MachineType.Stacked:
				return GetMiniGameFromGame(LevelManager.CurrentLevel.miniGame);
			case SlotMachine.MachineType.FortunateWheel:
				return Localization.Localize("reel_fortunateWheel_mg_info");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// Sharknado returns empty, which drops the jackpot row even when that symbol is available
	/// there. Every machine type not listed uses the five-on-a-line key.
	/// </summary>
	private static string GetJackpotInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.BlazingSevens:
			case SlotMachine.MachineType.FortunateWheel:
			case SlotMachine.MachineType.DoubleDiamond:
				return Localization.Localize("reel_symbol_jp_3x3_info", "3 on a line Wins the Jackpot!");
			case SlotMachine.MachineType.Sharknado:
				return string.Empty;
			default:
				return Localization.Localize("reel_symbol_jp_info", "5 on a line Wins the Jackpot!");
		}
	}


	/// <summary>
	/// The text does not depend on machine type, so an available scatter symbol produces a row
	/// whenever the walk reaches it before the cap.
	/// </summary>
	private static string GetScatterInfo()
	{
		return Localization.Localize("reel_symbol_sc_info", "Scatter symbols Payout!");
	}



	private static string GetMiniGameFromGame(LevelManager.MiniGame minigameType)
	{
		switch (minigameType)
		{
			case LevelManager.MiniGame.Catch:
				// The Catch text is chosen by whether the Catch entry's themed atlas name,
				// lowercased, contains "romance". This chain dereferences the minigame holder, the
				// attribute and its atlas, so all three must exist when the level's minigame is
				// Catch.
				if (MiniGameLoadAtlas.GrabMinigameHolder().GetAttributeFromName("Catch").themedAtlas.name.ToLower().Contains("romance"))
				{
					return Localization.Localize("get3_minigame_catch_1_info");
				}
				else
				{
					return Localization.Localize("get3_minigame_catch_2_info");
				}
			case LevelManager.MiniGame.Hunt:
				return Localization.Localize("get3_minigame_hunt_info");
			case LevelManager.MiniGame.Luck:
				return Localization.Localize("minigame_luck_info");
			case LevelManager.MiniGame.Match:
				return Localization.Localize("get3_minigame_match_info");
			case LevelManager.MiniGame.Stairway:
				return Localization.Localize("get3_minigame_stairway_info");
			// Tap reuses the Luck text.
			case LevelManager.MiniGame.Tap:
				return Localization.Localize("minigame_luck_info");
			case LevelManager.MiniGame.Wheel:
				return Localization.Localize("get3_minigame_wheel_info");
			default:
				return string.Empty;
		}
	}

	/// <summary>
	/// The bullet and space are prepended to the localized text, so any listed machine type yields
	/// a non-empty string here even if the localized part is empty. Unlisted machine types get an
	/// empty string and no additional row.
	/// </summary>
	private static string GetAdditionalInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.DoubleDiamond:
				return "• " + Localization.Localize("reel_diamond_addinfo");
			case SlotMachine.MachineType.ThunderBuffalo:
				return "• " + Localization.Localize("reel_buffalo_addInfo");
			case SlotMachine.MachineType.WaysOne:
			case SlotMachine.MachineType.WealthGod:
				return "• " + Localization.Localize("reel_ways_addinfo");
			case SlotMachine.MachineType.GoldenDragon:
				return "• " + Localization.Localize("reel_dragon_addinfo");
			case SlotMachine.MachineType.FlamingPhoenix:
			case SlotMachine.MachineType.PhoenixDeluxe:
				return "• " + Localization.Localize("reel_phoenix_addinfo");
			case SlotMachine.MachineType.MysteryStacks:
			case SlotMachine.MachineType.MysteryStacks2:
				return "• " + Localization.Localize("reel_mystery_stacks_info");
			case SlotMachine.MachineType.Plato:
				return "• " + Localization.Localize("reel_plato_addinfo");
			case SlotMachine.MachineType.Starburst:
				return "• " + Localization.Localize("reel_starburst_addInfo");
			case SlotMachine.MachineType.BlazingSevens:
				return "• " + Localization.Localize("reel_blazing7_addinfo");
			case SlotMachine.MachineType.TheFruit:
				return "• " + Localization.Localize("reel_theFruit_addInfo", "Get 2 or more wilds for a Hot Streak!");
			case SlotMachine.MachineType.MeltyReels:
				return "• " + Localization.Localize("reel_melty_addinfo", "Unblock All Symbols for Bonus Rounds!");
			case SlotMachine.MachineType.Bees:
				return "• " + Localization.Localize("reel_bees_addinfo", "Random Wilds may appear on Losing Spins!");
			case SlotMachine.MachineType.Catapult:
				return "• " + Localization.Localize("reel_catapult_addinfo", "Unlock additional Reels during Free Spins");
			default:
				return string.Empty;
		}
	}


	/// <summary>
	/// The default branch gives every other machine type a shared top-symbol text. This means the
	/// topSymbol pseudo-name is accepted wherever it is reached before the cap, and it then needs a
	/// non-empty lineSymbols list.
	/// </summary>
	private static string GetTopSymbolInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.TheFruit:
				return Localization.Localize("reel_theFruit_topsymbol", "Get 2+ for Scatter Payouts!");
			case SlotMachine.MachineType.CasinoDeluxe:
				return Localization.Localize("reel_casinoDeluxe_topsymbol", "High reel stacks!");
			case SlotMachine.MachineType.Sharknado:
				return Localization.Localize("reel_sharknado_topsymbol", "Stack in Reel 5 triggers Stack Streak");
			default:
				return Localization.Localize("reel_topsymbol");
		}
	}

	/// <summary>
	/// Only Pits has text; GetSymbolInfoPairs also checks for Pits before it adds the pair.
	/// </summary>
	private static string GetBadSymbolInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.Pits:
				return Localization.Localize("reel_pits_bad_info");
		}

		return string.Empty;
	}

	/// <summary>
	/// Only Pits has text; as with the bad symbol, GetSymbolInfoPairs adds the pair only on Pits.
	/// </summary>
	private static string GetMultiplierInfo(SlotMachine.MachineType reelSet)
	{
		switch (reelSet)
		{
			case SlotMachine.MachineType.Pits:
				return Localization.Localize("reel_pits_5x_info");
		}

		return string.Empty;
	}

	

	/// <summary>
	/// Pairs come out in the order added: two for BenHur, IceDiamonds and LightningRewind, and
	/// three for LibertyWilds, WildRoyaleGold and WildSuperStars. Any other mode gives an empty
	/// list. A sprite name may repeat, as "wi" does for LibertyWilds.
	/// </summary>
	private static List<SymbolInfoPair> GetBlazingFactoryInfo(BlazingFactorySlotMachine.FactoryMode factoryMode)
	{
		List<SymbolInfoPair> infoPairs = new List<SymbolInfoPair>();
		switch (factoryMode)
		{
			case BlazingFactorySlotMachine.FactoryMode.BenHur:
				infoPairs.Add(new SymbolInfoPair("fe", Localization.Localize("reel_benHur_fe_info", "2 on a line gives free spin after payout")));
				infoPairs.Add(new SymbolInfoPair("2x", Localization.Localize("reel_benHur_2x_info", "Matches with any symbols")));
				break;

			case BlazingFactorySlotMachine.FactoryMode.IceDiamonds:
				infoPairs.Add(new SymbolInfoPair("8x", Localization.Localize("reel_iceDiamonds_8x_info", "Multiplier wilds match with any symbol")));
				infoPairs.Add(new SymbolInfoPair("fe", Localization.Localize("reel_iceDiamonds_fe_info", "Randomly becomes any multiplier and triggers respins")));
				break;

			case BlazingFactorySlotMachine.FactoryMode.LibertyWilds:
				infoPairs.Add(new SymbolInfoPair("wi", Localization.Localize("reel_libertyWilds_wi_info", "Counts as any symbol")));
				infoPairs.Add(new SymbolInfoPair("fe", Localization.Localize("reel_libertyWilds_fe_info", "Triggers free spins with extra wilds")));
				infoPairs.Add(new SymbolInfoPair("wi", Localization.Localize("reel_libertyWilds_wi2_info", "Wilds expand for 3 spins during free spins")));
				break;

			case BlazingFactorySlotMachine.FactoryMode.LightningRewind:
				infoPairs.Add(new SymbolInfoPair("4x", Localization.Localize("reel_lightningRewind_4x_info", "Multipliers match with bars and 7s")));
				// GetAdditionalInfo is not used on this path, so the bullet prefix is added here.
				// These entries are placed last by insertion order because no sort runs on this
				// path.
				infoPairs.Add(new SymbolInfoPair("additionalInfo", "• " + Localization.Localize("reel_lightningRewind_addinfo", "On any win, chance to trigger respins")));
				break;

			case BlazingFactorySlotMachine.FactoryMode.WildRoyaleGold:
				infoPairs.Add(new SymbolInfoPair("bl", Localization.Localize("reel_wildRoyaleGold_bl_info", "Every blank has a chance to nudge")));
				infoPairs.Add(new SymbolInfoPair("5x", Localization.Localize("reel_wildRoyaleGold_5x_info", "3rd reel is all multipliers")));
				infoPairs.Add(new SymbolInfoPair("wi", Localization.Localize("reel_wildRoyaleGold_wi_info", "Matches with any symbol")));
				break;

			case BlazingFactorySlotMachine.FactoryMode.WildSuperStars:
				infoPairs.Add(new SymbolInfoPair("fe", Localization.Localize("reel_wildSuperStars_fe_info", "4th reel is all multipliers")));
				infoPairs.Add(new SymbolInfoPair("r7", Localization.Localize("reel_wildSuperStars_topsymbl_info", "Pays out as a scatter")));
				infoPairs.Add(new SymbolInfoPair("additionalInfo", "• " + Localization.Localize("reel_wildSuperStars_addinfo", "Win with no multiplier triggers respin on 4th reel")));
				break;


		}

		return infoPairs;
	}





	/// <summary>
	/// Simple symbol/text data class
	/// </summary>
	public class SymbolInfoPair
	{
		/// <summary>
		/// SymbolTransitionUI uses this value as a UISprite sprite name, except for the marker
		/// additionalInfo, which tells it to show the text without a sprite.
		/// </summary>
		public string symbolName = string.Empty;
		public string localizationText = string.Empty;

		/// <summary>
		/// The string.Empty initializers are overwritten here, so a null argument leaves the field
		/// null.
		/// </summary>
		public SymbolInfoPair(string name, string text)
		{
			this.symbolName = name;
			this.localizationText = text;
		}
	}
}
