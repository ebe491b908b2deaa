// What a machine type brings to the game scene: the free spin UI prefabs. Current is the definition
// of the machine being played, loaded from Resources by the machine type's name; null when there is none.
using System.Collections.Generic;
using UnityEngine;

public class MachineTypeDefinition : ScriptableObject
{
	private const string ResourceFolder = "prefabs/MachineTypeDefinitions/";

	public List<GameObject> freeSpinUIPrefabs = new List<GameObject>();

	private static MachineTypeDefinition current;
	private static SlotMachine.MachineType currentType;

	public static MachineTypeDefinition Current
	{
		get
		{
			SlotsEngine engine = SlotsEngine.Instance;
			if (engine == null || engine.machine == null)
			{
				return null;
			}
			if (current == null || currentType != engine.machine.type)
			{
				currentType = engine.machine.type;
				current = Resources.Load<MachineTypeDefinition>(ResourceFolder + currentType);
			}
			// A definition that lists no prefabs counts as none, so the caller falls back to building every free spin UI.
			return current != null && current.freeSpinUIPrefabs.Count > 0 ? current : null;
		}
	}
}
