// The power items a player can hold, and random draws of them for power-up packs.
using System.Collections;
using System.Collections.Generic;

public static class PowerItemsModel
{
	public static readonly string[] Keys = { "powerup_2x_win", "powerup_extra_wild", "powerup_free_spins", "powerup_xp_boost" };

	// amount keys drawn at random; a key can come up more than once, and then counts more than once.
	public static IList GetSample(int amount)
	{
		List<string> sample = new List<string>();
		for (int i = 0; i < amount; i++)
		{
			sample.Add(Keys[RandomSet.singleInRange(0, Keys.Length - 1)]);
		}
		return sample;
	}
}
