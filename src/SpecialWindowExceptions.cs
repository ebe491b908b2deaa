using System;
using static GlobalGameNames;
using System.Collections.Generic;

/// <summary>
/// Sometimes we don't want to use the IWindow.IsEnabled that is dictated by the server and we want
/// to override that logic.  Simple list to override the default is_enabled logic for each connectionless window.
/// </summary>
public class SpecialWindowExceptions
{
	/// <summary>
	/// Maps a window type to the games that override that window's server enable flag.
	/// </summary>
	static Dictionary<Type, List<GameNames>> SpecialExceptions;

	static SpecialWindowExceptions()
	{

		SpecialExceptions = new Dictionary<Type, List<GameNames>>(){ 
			{ typeof(LoginBonusPopup), new List<GameNames>(){ GameNames.savannah } },
			{ typeof(BonusWheelWindow), new List<GameNames>(){ GameNames.savannah } } 
		};
	}

	public static bool IsSpecialWindow<T>()
	{
		// True only when the window type is listed and the current game is in its list.
		if(SpecialExceptions.ContainsKey(typeof(T)) && SpecialExceptions[typeof(T)].Contains(SlotsApp.getGame()))
		{
			return true;
		}

		return false;
	}
}
