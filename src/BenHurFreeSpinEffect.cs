/*
 * Reuses BlazingFactoryFreeSpinEffect's show, hide and disable behaviour unchanged, under its own
 * component type.
 */
using UnityEngine;

public class BenHurFreeSpinEffect : BlazingFactoryFreeSpinEffect
{

}
