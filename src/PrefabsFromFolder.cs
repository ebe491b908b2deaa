/*
 * Adds nothing to PrefabsFromSlots and behaves exactly as it does.
 */
using UnityEngine;

public class PrefabsFromFolder : PrefabsFromSlots
{
}
