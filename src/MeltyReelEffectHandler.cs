/*
 * Builds one melty-symbol column per reel from the reel effects, then sets each cell's effect
 * stage from the melty machine's frozen and melted grids. Start fills meltySymbolColumns and must
 * run before the Set methods, because they index it by reel and row. The grids are read through a
 * cached cast of the engine's current machine.
 */
using UnityEngine;

public class MeltyReelEffectHandler : MonoBehaviour 
{

	public MeltyReelSymbolColumn[] meltySymbolColumns = new MeltyReelSymbolColumn[0];
	
	private MeltyReelsSlotMachine m_meltyMachine;
	
	/// <summary>
	/// The value is cached once it is non-null; if the current machine is not a
	/// MeltyReelsSlotMachine, the cast gives null and the next read tries again.
	/// </summary>
	private MeltyReelsSlotMachine meltyMachine
	{
		get
		{
			if (m_meltyMachine == null)
			{
				m_meltyMachine = MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine as MeltyReelsSlotMachine;
			}
			return m_meltyMachine;
		}
	}
	
	void Start()
	{
		// Replaces any inspector-assigned array with one sized to the reel count; a reel without
		// the effect keeps a null entry.
		meltySymbolColumns = new MeltyReelSymbolColumn[MonoSingletonSelfGenerating<SlotsEngine>.Instance.machine.numberOfReels];
		
		for (int reel = 0; reel < meltySymbolColumns.Length; reel++)
		{
			
			ReelFX.ReelFXTypeMeltySymbols meltySymbolsColumn = MonoSingleton<ReelsManager>.Instance.reelFX.GetReelFX<ReelFX.ReelFXTypeMeltySymbols>(reel);
			
			if (meltySymbolsColumn)
			{
				NGUITools.SetActive(meltySymbolsColumn.gameObject, true);
				meltySymbolColumns[reel] = meltySymbolsColumn.meltySymbolColumns;
				meltySymbolsColumn.meltySymbolColumns.CreateAndSetColumnAnchors(reel);
			}
			else 
			{
				Debug.LogError("Unable to get ReelFX ReelFXTypeMeltySymbol");
			}
		}

		SetFrozenSymbols();
	}
	
	/// <summary>
	/// Frozen cells become BLOCKED and all other cells DEATH, so every cell in the grid gets a
	/// stage.
	/// </summary>
	public void SetFrozenSymbols()
	{
		for (int reel = 0; reel < meltyMachine.frozenSymbols.GetLength(0); reel++)
		{
			for (int row = 0; row < meltyMachine.frozenSymbols.GetLength(1); row++)
			{
				if (meltyMachine.frozenSymbols[reel, row])
				{
					meltySymbolColumns[reel].symbolInColumn[row].SetStage(MeltyReelSymbolEffects.EffectStage.BLOCKED);
				}
				else
				{
					meltySymbolColumns[reel].symbolInColumn[row].SetStage(MeltyReelSymbolEffects.EffectStage.DEATH);
				}
			}
		}
	}
	
	public void ForceFreeAllSymbols()
	{
		for (int reel = 0; reel < meltyMachine.frozenSymbols.GetLength(0); reel++)
		{
			for (int row = 0; row < meltyMachine.frozenSymbols.GetLength(1); row++)
			{
				meltySymbolColumns[reel].symbolInColumn[row].SetStage(MeltyReelSymbolEffects.EffectStage.DEATH);
			}
		}
	}
	
	public void SetMeltedSymbols()
	{
		for (int reel = 0; reel < meltyMachine.meltedSymbols.GetLength(0); reel++)
		{
			for (int row = 0; row < meltyMachine.meltedSymbols.GetLength(1); row++)
			{
				if (meltyMachine.meltedSymbols[reel, row])
				{
					meltySymbolColumns[reel].symbolInColumn[row].SetStage(MeltyReelSymbolEffects.EffectStage.MELTED);
				}
			}
		}
	}
	
}
