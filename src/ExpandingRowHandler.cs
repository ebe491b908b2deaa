/*
 * Plays row-grow effects on a PitsSlotMachine by reading its badSymbolReels array, where index i
 * is used as a row and the value is a reel number, with -1 used for the dash case. Start caches
 * one grow effect per reel from the reels manager. ExpandBadSymbol and ExpandDashSymbol then
 * prepare and activate those effects and play the row FX, and HideAll stops and deactivates them
 * all.
 */
using UnityEngine;

public class ExpandingRowHandler : MonoBehaviour
{
	private PitsSlotMachine m_pitsMachine;

	private FullRowGrowEffect[] rowGrowEffects = new FullRowGrowEffect[5];

	/// <summary>
	/// The cast gives null when the engine's machine is another type, and the lookup then runs
	/// again on every access.
	/// </summary>
	private PitsSlotMachine pitsMachine
	{
		get
		{
			if (m_pitsMachine == null)
			{
				m_pitsMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as PitsSlotMachine;
			}
			return m_pitsMachine;
		}
	}

	private void Start()
	{
		SetupReelFX();
	}

	/// <summary>
	/// Every row whose recorded reel equals column gets the bad effect on that column's grow
	/// effect, the row FX on that reel, and its win boxes hidden. Example: badSymbolReels {2, -1,
	/// 2} with column 2 acts on rows 0 and 2.
	/// </summary>
	public void ExpandBadSymbol(int column)
	{
		for (int i = 0; i < pitsMachine.badSymbolReels.Length; i++)
		{
			if (pitsMachine.badSymbolReels[i] != column)
			{
				continue;
			}
			PlayBadEffect(column, i);
			MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeExpandingRow>(column);
			MonoSingleton<WinBoxes>.Instance.HideAllOnRow(i, true);
		}
	}

	/// <summary>
	/// Rows marked -1 all get the dash effect, and all of them use reel 0's grow effect and reel
	/// 0's FX.
	/// </summary>
	public void ExpandDashSymbol()
	{
		for (int i = 0; i < pitsMachine.badSymbolReels.Length; i++)
		{
			if (pitsMachine.badSymbolReels[i] == -1)
			{
				PlayDashEffect(i);
				MonoSingleton<ReelsManager>.Instance.reelFX.Play<ReelFX.ReelFXTypeExpandingRow>(0);
			}
		}
	}

	public void HideAll()
	{
		for (int i = 0; i < rowGrowEffects.Length; i++)
		{
			MonoSingleton<ReelsManager>.Instance.reelFX.Stop<ReelFX.ReelFXTypeExpandingRow>(i);
			// This needs every slot filled by SetupReelFX, because each cached effect is
			// dereferenced here.
			rowGrowEffects[i].SetAllActive(false);
		}
	}

	private void SetupReelFX()
	{
		rowGrowEffects = new FullRowGrowEffect[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		for (int i = 0; i < rowGrowEffects.Length; i++)
		{
			ReelFX.ReelFXTypeExpandingRow reelFX = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeExpandingRow>(i);
			if ((bool)reelFX)
			{
				rowGrowEffects[i] = reelFX.fullRowGrowEffect;
			}
			else
			{
				Debug.LogError("Unable to get ReelFX ReelFXTypeExpandingSymbol");
			}
		}
	}

	private void PlayBadEffect(int column, int row)
	{
		rowGrowEffects[column].PrepBadEffects(column, row);
		rowGrowEffects[column].SetBadActive(row, true);
	}

	private void PlayDashEffect(int row)
	{
		rowGrowEffects[0].PrepDashEffects(row);
		rowGrowEffects[0].SetDashActive(row, true);
	}
}
