/*
 * Adds nothing to BlazingFactoryFreeSpinEffect and behaves exactly as it does.
 */
using UnityEngine;

public class WildSuperStarsFreeSpinEffect : BlazingFactoryFreeSpinEffect
{	

}
